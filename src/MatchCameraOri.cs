using UnityEngine;

public class MatchCameraOri : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		// Copies the main camera's orientation so this object faces the same way as the view.
		transform.rotation = Camera.main.transform.rotation;
    }
}
