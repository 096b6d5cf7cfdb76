using UnityEngine;

/// <summary>
/// Copies the menu selection into FollowCam's default mode every frame.
/// </summary>
public class SelectCamera : MonoBehaviour
{
    public MenuSelector _selector;

    //Camera Options
    //0 = first person
    //1 = third person
    //2 = toyCamera

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Selection 0, 1 and 2 mean first person, third person and toy camera.
        FollowCam._DefaultcamMode = _selector.GetCurrentSelection();    
	}
}
