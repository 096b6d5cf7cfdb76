using UnityEngine;

public class ShowMusicStatus : MonoBehaviour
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
        // Only 0 means off; any other value reads as on.
        if(GameManager._Music == 0)
        {
            _textmesh.text = "Off";
        }
        else
        {
            _textmesh.text = "On";
        }
	}
}
