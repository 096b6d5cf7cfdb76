/*
 * Shows the shared default camera mode as a label each frame. Mode 0 and -1 both read "First
 * Person", 1 reads "Third Person", and any other value reads "Toy Cam".
 */
using UnityEngine;

public class ShowDefaultCamera : MonoBehaviour
{
    TextMesh _textmesh;

	// Use this for initialization
	void Start ()
    {
        _textmesh = GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(FollowCam._DefaultcamMode == 0 || FollowCam._DefaultcamMode == -1)
        {
            _textmesh.text = "First Person";
        }
        else if(FollowCam._DefaultcamMode == 1)
        {
            _textmesh.text = "Third Person";
        }
        else
        {
            _textmesh.text = "Toy Cam";
        }
	}
}
