using UnityEngine;

/// <summary>
/// Hides the play option while no joystick is reported and shows it again once one appears.
/// </summary>
public class ShowControllerDialogue : MonoBehaviour
{
    public GameObject _Dialogue;
    public GameObject _Play;

    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	    // Skipped in the editor so play can be tested without a controller.
	    if(Application.isEditor)
        {
            return;
        }

        if(_Dialogue.activeSelf)
        {

            // If we now have a controller connected, hide
            if(Input.GetJoystickNames().Length > 0)
            {
                _Dialogue.SetActive(false);
                _Play.SetActive(true);
            }
        }
        else
        {
            // If not, show dialouge
            if(Input.GetJoystickNames().Length == 0)
            {
                _Dialogue.SetActive(true);
                _Play.SetActive(false);
            }   
        }
	}
}
