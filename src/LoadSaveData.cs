using UnityEngine;

public class LoadSaveData : MonoBehaviour
{
	float _time = 0.0f;
	bool done = false;

	/// <summary>
	/// Runs in Awake so save data is loaded before any Start reads scores or camera mode.
	/// </summary>
	void Awake()
	{
		GameManager.LoadSaveData();
	}

	// Start is called before the first frame update
	void Start()
    {
        
    }


	// Update is called once per frame
	void Update()
    {
		_time += Time.deltaTime;
		// Waits 3 seconds once, then hands off to the title screen through the fader.
		if (_time > 3.0f && !done)
		{
			done = true;

			FrontendManager fem = FindObjectOfType<FrontendManager>();
			fem.LoadLevel("TitleScreen");
		}
    }
}
