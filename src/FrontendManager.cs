/*
 * Fades the scene in when it starts and, after LoadLevel, fades out over one second and then loads
 * the requested scene. The static _LastLevel outlives scene loads, so menus can return to the
 * scene that was left.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FrontendManager : MonoBehaviour
{
	public Fader _fade;

	private static string _LastLevel = null;

	private FrontendState _state = FrontendState.Start;

	private float frontendTimer = 0.0f;	//Time in current state

	private string LevelToLoad;

	// Start is called before the first frame update
	void Start()
    {
		if (!_fade)
		{
			_fade = FindObjectOfType<Fader>();
			_fade.SetFade(1.0f);
		}

		
	}

	public static string GetLastLevel()
	{
		return _LastLevel;
	}

	public void LoadLevel(string level)
	{
		// Once exiting, further requests are ignored, so neither the fade nor the target scene
		// restarts.
		if (_state != FrontendState.Exit)
		{
			//Don't store scene if used for retry or exit
			if (level != SceneManager.GetActiveScene().name)
			{
				_LastLevel = SceneManager.GetActiveScene().name;
			}

			// Stopping GameManager keeps its own Update from driving the fader during this fade.
			GameManager gm = FindObjectOfType<GameManager>();
			if (gm)
			{
				gm.enabled = false;
			}

			frontendTimer = 0.0f;
			LevelToLoad = level;
			_state = FrontendState.Exit;
		}
	}


	private enum FrontendState
	{
		Start,
		Run,
		Exit
	}

	void Update()
    {
		float FadeTime = 1.0f;

		switch (_state)
		{
			case FrontendState.Start:
				//Setup!
				_fade.SetFade((FadeTime - frontendTimer) / FadeTime);

				if (frontendTimer > FadeTime)
				{
					_state = FrontendState.Run;
					frontendTimer = 0.0f;
				}

				frontendTimer += Time.deltaTime;
				break;

			case FrontendState.Run:
				//Do nothing
				break;

			case FrontendState.Exit:
				//Setup!
				_fade.SetFade( 1.0f - ((FadeTime - frontendTimer) / FadeTime) );

				// The fade rises from 0 to 1 as the timer grows; for example, after 0.5 s it is
				// 0.5.
				if (frontendTimer > FadeTime)
				{
					FollowCam._sCamScale = 1.0f;

					SceneManager.LoadScene(LevelToLoad);
				}

				frontendTimer += Time.deltaTime;

				break;
		}

    }
}
