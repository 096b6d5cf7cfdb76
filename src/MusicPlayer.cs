/*
 * Keeps one music source alive across scene loads. A later copy restarts the first one's audio
 * when the music setting is 1, then destroys itself.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	public static MusicPlayer sMusicPlayer = null;

	// Use this for initialization
	void Awake ()
	{ 
		if (sMusicPlayer == null)
		{ 
			sMusicPlayer = this; 
			DontDestroyOnLoad(transform.gameObject);
		} 
		else 
		{
			sMusicPlayer.PlayIfStopped ();
			Destroy (gameObject);
		}
	}

	void Start ()
	{
		// A setting of 0 stops the source that is kept alive.
		if (GameManager._Music == 0) {
			Stop ();
		}
	}

	public void Stop ()
	{
		GetComponent<AudioSource>().Stop ();
	}

	public bool IsStopped() {
		return !GetComponent<AudioSource> ().isPlaying;
	}

	public void PlayIfStopped ()
	{
		if (GameManager._Music == 1 && IsStopped ()) {
			GetComponent<AudioSource> ().Play ();
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
