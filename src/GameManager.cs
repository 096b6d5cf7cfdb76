/*
 * Runs one level as a state machine. Intro shows the pre-game screen and fades in until Fire1 is
 * released, and Playing times the run. EventComplete or EventFailed, called from elsewhere, start
 * a fade out. ShowResults or ShowCrash then park the camera at the finish marker, and FinishedExit
 * loads the previous menu scene. Best grades per level live in static Scores; SaveGameData writes
 * them to PlayerPrefs after each win, together with the unlock flags, camera mode and music
 * setting, and LoadSaveData reads them back. Grades come either from play time against TargetTimes
 * or from rings collected.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	public enum GameLevel
	{
		Micro1A,
		Chopper1A,
		Skydive1A,
		Micro1B,
		Chopper1B,
		Skydive1B,
		Micro1C,
		Chopper1C,
		Skydive1C,
		Micro2A,
		Chopper2A,
		Skydive2A,
		Micro2B,
		Chopper2B,
		Skydive2B,
		Micro2C,
		Chopper2C,
		Skydive2C,
		Micro3A,
		Chopper3A,
		Skydive3A,
		Micro3B,
		Chopper3B,
		Skydive3B,
		Micro3C,
		Chopper3C,
		Skydive3C,
		NumLevels
	}

	public Vehicle _vehicle;
	private SoundEffectManager _soundMan;
    public GameLevel _Level;
	private GameState _state = GameState.Intro;
	private float timer = 0.0f;

	private float LevelCompleteTimer = 0.0f;
	private Fader _Fader;

	private FinishCamLocation _finishCamTrans;

	//Points and timing
	private static float[] TargetTimes = new float[]
	{
		45.0f, 40.0f, 5.0f,
		175.0f, 100.0f, 7.0f,
		130.0f, 80.0f, 10.0f,
		105.0f, 100.0f, 5.0f,
		220.0f, 190.0f, 5.0f,
		140.0f, 80.0f, 9.0f,
		185.0f, 90.0f, 5.0f,
		410.0f, 210.0f, 4.0f,
		185.0f, 90.0f, 9.0f
	};

	public GameObject HUD;
	/// <summary>
	/// Best score per level, from 0 to 3 (gold), indexed by GameLevel; it is static, so it outlives
	/// scene loads.
	/// </summary>
	private static int[] Scores = new int[(int)GameLevel.NumLevels];

	private float _GameStartTime;
	private float _GameEndTime;

	public bool _ShowTime = true;

	//Music!
	public static int _Music = 1;

	/// <summary>
	/// Sets every level to gold and every unlock flag to 1; nothing is stored until SaveGameData
	/// runs.
	/// </summary>
	public static void UnlockAll()
	{
		for (int i=0;i<Scores.Length; i++)
		{
			Scores[i] = 3;  //Gold!
		}	

		ShowUnlockedLevel.PrevUnlockedL1 = 1;
		ShowUnlockedLevel.PrevUnlockedL2 = 1;
		ShowUnlockedLevel.PrevUnlockedL3 = 1;
		ShowUnlockedLevel.PrevCredits = 1;
	}

	public static void LoadSaveData()
	{
		// Only data written by SaveGameData carries this marker; without it, every static keeps
		// its current value.
		if (PlayerPrefs.GetInt("PWSave") == 12345)
		{
			for (int i = 0; i < (int) GameLevel.NumLevels; i++)
			{
				Scores[i] = PlayerPrefs.GetInt("Score" + i);
			}

			ShowUnlockedLevel.PrevUnlockedL1 = PlayerPrefs.GetInt("PrevUnlockedL1");
			ShowUnlockedLevel.PrevUnlockedL2 = PlayerPrefs.GetInt("PrevUnlockedL2");
			ShowUnlockedLevel.PrevUnlockedL3 = PlayerPrefs.GetInt("PrevUnlockedL3");
			ShowUnlockedLevel.PrevCredits = PlayerPrefs.GetInt("PrevCredits");
			FollowCam._DefaultcamMode = PlayerPrefs.GetInt("SelectedCamera");

			_Music = PlayerPrefs.GetInt("Music");
		}
	}

	/// <summary>
	/// Called from RegisterScore after every completed level, so progress is written at once.
	/// </summary>
	public static void SaveGameData()
	{
		PlayerPrefs.SetInt("PWSave", 12345); //Magic number!
		for (int i = 0; i < (int)GameLevel.NumLevels; i++)
		{
			PlayerPrefs.SetInt("Score" + i, Scores[i]);
		}

		PlayerPrefs.SetInt("PrevUnlockedL1", ShowUnlockedLevel.PrevUnlockedL1);
		PlayerPrefs.SetInt("PrevUnlockedL2", ShowUnlockedLevel.PrevUnlockedL2);
		PlayerPrefs.SetInt("PrevUnlockedL3", ShowUnlockedLevel.PrevUnlockedL3);
		PlayerPrefs.SetInt("PrevCredits", ShowUnlockedLevel.PrevCredits);
		PlayerPrefs.SetInt("SelectedCamera", FollowCam._DefaultcamMode);
		PlayerPrefs.SetInt("Music", _Music);

		PlayerPrefs.Save();
	}

	public static void ResetSaveGameData()
	{
		for (int i = 0; i < (int)GameLevel.NumLevels; i++)
		{
			Scores[i] = 0;
		}

		ShowUnlockedLevel.PrevUnlockedL1 = 0;
		ShowUnlockedLevel.PrevUnlockedL2 = 0;
		ShowUnlockedLevel.PrevUnlockedL3 = 0;
		ShowUnlockedLevel.PrevCredits = 0;

		// -1 marks that no camera has been chosen: FollowCam turns it into mode 0 when it starts,
		// and MenuItemButton picks its alternate scene while it is -1.
		FollowCam._DefaultcamMode = -1;
	}


	public static int GetScore(GameLevel level)
	{
		return Scores[(int)level];
	}

	/// <summary>
	/// Sums the best scores; with 27 levels the total ranges from 0 to 81.
	/// </summary>
	public static int GetTotalPoints()
	{
		int total = 0;
		for (int i = 0; i < Scores.Length; i++)
		{
			total += Scores[i];
		}
		return total;
	}

	/// <summary>
	/// TargetTimes holds one entry per GameLevel in enum order; for time-scored levels the entry is
	/// a par time in seconds.
	/// </summary>
	public float GetLevelTarget()
	{
		return TargetTimes[ (int)_Level ];
	}

	public string GradeToWings(Grading grade)
	{
		if (grade == Grading.A)
		{
			return "@@@";
		}
		else if (grade == Grading.B)
		{
			return "@@";
		}
		else if (grade == Grading.C)
		{
			return "@";
		}
		return " ";
	}

	/// <summary>
	/// The same table, truncated to int, gives the ring count needed for an A on ring-scored
	/// levels.
	/// </summary>
	public int GetMaxPoints()
	{
		return (int) TargetTimes[(int)_Level];
	}


	/// <summary>
	/// Grades by the ratio of time to par: a 45 s target and a 60 s run give 1.33, which is a B; 90
	/// s or more gives a D.
	/// </summary>
	public Grading GetGrade(float time)
	{
		float t = time / GetLevelTarget();
		if (t < 1.0f)
		{
			return Grading.A;
		}
		else if (t < 1.5f)
		{
			return Grading.B;
		}
		else if (t < 2.0f)
		{
			return Grading.C;
		}
		return Grading.D;
	}

	public bool BoundsCheck()
	{
		if ((_vehicle != null) && (_vehicle != null))
		{
			// Only the horizontal distance from the world origin counts; height is ignored.
			Vector3 flatpos = _vehicle.transform.position;
			flatpos.y = 0.0f;

			if (flatpos.magnitude > 4000.0f)
			{
				return true;
			}
		}
		return false;
	}

	private bool FinalBoundsCheck()
	{
		
		Vector3 flatpos = _vehicle.transform.position;
		flatpos.y = 0.0f;

		// Uses a slightly wider radius than BoundsCheck; Update fails the run when this one is
		// crossed.
		if (flatpos.magnitude > 4100.0f)
		{
			return true;
		}
		return false;
	}

	public Grading GetGrade()
	{
		RingManager rings = FindObjectOfType<RingManager>();
		// The level's RingManager decides whether play time or ring count is graded.
		if (rings._type == RingManager.ScoreType.Time)
		{
			return GetGrade(GetPlayTime());
		}

		return GetGrade( rings.GetNumRingsCollected() );
	}

	/// <summary>
	/// Allows up to two missed rings: with 5 needed, 5 gives A, 4 gives B, 3 gives C and fewer
	/// gives D.
	/// </summary>
	public Grading GetGrade(int points)
	{
		if (points >= GetMaxPoints())
		{
			return Grading.A;
		}
		else if (points >= GetMaxPoints()-1)
		{
			return Grading.B;
		}
		else if (points >= GetMaxPoints()-2)
		{
			return Grading.C;
		}
		return Grading.D;
	}

	// Start is called before the first frame update
	void Start()
    {
		_finishCamTrans = FindObjectOfType<FinishCamLocation>();

		if (MusicPlayer.sMusicPlayer)
		{
			MusicPlayer.sMusicPlayer.Stop();
		}


		_Fader = FindObjectOfType<Fader>();

		_vehicle = FindObjectOfType<Vehicle>();

		_soundMan = FindObjectOfType<SoundEffectManager>();

		FollowCam cam = FindObjectOfType<FollowCam>();
		// The result, pre-game and crash screens come from the camera's fields rather than from a
		// scene search.
		_postGameScreen = cam._postGameScreen;
		_preGameScreen = cam._preGameScreen;
		_crashScreen = cam._crashScreen;
	}

	PostGameScreen _postGameScreen;
	PreGameScreen _preGameScreen;
	CrashScreen _crashScreen;

	public float GetPlayTime()
	{
		// During Intro the start time is reset every frame, so timing begins on the frame Playing
		// starts.
		if (_state == GameState.Intro)
		{
			return 0.0f;
		}
		// Once results show, the time is frozen at the last Playing frame; in the fade states it
		// still runs from Time.time.
		if ( _state == GameState.FinishedShowResult || _state == GameState.FinishedExit )
		{
			return _GameEndTime - _GameStartTime;
		}
		return Time.time - _GameStartTime;
	}

	public float _delay;

	public void EventComplete(float delay)
	{
		// Only the first completion or failure counts; later events arriving in a finished state
		// are ignored.
		if (_state == GameState.Playing || _state == GameState.Intro)
		{
			// Scored while the state is still Playing or Intro, so GetPlayTime reads the live
			// clock.
			RegisterScore(_Level, GetGrade());

			_delay = delay;
			_state = GameState.FinishedWin;
			// A negative timer postpones the fade out: with a delay of 2, the fade starts after 2
			// s and the results show after about 3 s.
			LevelCompleteTimer = -_delay;
		}
	}

	public void EventFailed()
	{
		if (_state == GameState.Playing || _state == GameState.Intro)
		{
			_soundMan.PlayOneShot(SoundEffectManager.eSoundEffect.Crash);

			_delay = 0.0f;
			_state = GameState.FinishedFail;
			LevelCompleteTimer = -_delay;
		}
	}

	public void ExitToMenu()
	{
		LevelCompleteTimer = 0.0f;

		_state = GameState.FinishedExit;
	}


	void ShowResults()
	{
		// Mode 0 resets the camera scale to 1 and switches to first person before the camera is
		// disabled. Disabling it means its LateUpdate no longer moves it off the finish marker set
		// below.
		FollowCam cam = FindObjectOfType<FollowCam>();
		cam.SetCameraMode(0);
		cam.enabled = false;

		LevelCompleteTimer = 0.0f;

		_state = GameState.FinishedShowResult;

		cam.transform.position = _finishCamTrans.transform.position;
		cam.transform.rotation = _finishCamTrans.transform.rotation;

		_postGameScreen.gameObject.SetActive(true);
	}

	void ShowCrash()
	{
		FollowCam cam = FindObjectOfType<FollowCam>();
		cam.SetCameraMode(0);
		cam.enabled = false;

		LevelCompleteTimer = 0.0f;

		_state = GameState.FinshedCrash;

		cam.transform.position = _finishCamTrans.transform.position;
		cam.transform.rotation = _finishCamTrans.transform.rotation;


		_crashScreen.gameObject.SetActive(true);
	}

	//Finished game, should use to stop trackers from moving, pews from shooting etc.
	public bool IsIntro()
	{
		return (_state == GameState.Intro);
	}
	public bool IsInGame()
	{
		return (_state == GameState.Playing);
	}
	/// <summary>
	/// Paused counts as neither in game nor finished.
	/// </summary>
	public bool IsGameFinished()
	{
		return (_state == GameState.FinishedWin || _state == GameState.FinishedFail || _state == GameState.FinshedCrash || _state == GameState.FinishedShowResult || _state == GameState.FinishedExit );
	}

	public enum Grading
	{
		A,
		B,
		C,
		D
	}

	private enum GameState
	{
		Intro,
		Playing,
		FinishedWin,
		FinishedFail,
		FinishedShowResult,
		FinshedCrash,
		FinishedExit,
		Paused
	}


	private int GradeToScore(Grading score)
	{
		if (score == Grading.A)
		{
			return 3;
		}
		else if (score == Grading.B)
		{
			return 2;
		}
		else if (score == Grading.C)
		{
			return 1;
		}
		return 0;

	}

	/// <summary>
	/// Keeps the best grade: a B after an earlier A leaves 3 stored, but the data is saved either
	/// way.
	/// </summary>
	private void RegisterScore(GameLevel levelID, Grading score)
	{
		int gameScore = GradeToScore(score);
		if ( gameScore > Scores[(int)levelID] )
		{
			Scores[(int)levelID] = gameScore;
		}

		SaveGameData();
	}

	// Update is called once per frame
	void Update()
	{
		switch(_state)
		{
			case GameState.Intro:
				if (HUD)
				{
					HUD.SetActive(false);
				}

				// Keeps moving the start time forward, so the intro never counts toward play time.
				_GameStartTime = Time.time;  //Start Timer

				_preGameScreen.gameObject.SetActive(true);
				float IntroTime = 1.0f;

				if (_Fader)
				{
					// Clamped so the fade goes from 1 to 0 over IntroTime and then stays at 0.
					LevelCompleteTimer = Mathf.Clamp(LevelCompleteTimer, 0.0f, IntroTime);
					_Fader.SetFade((IntroTime - LevelCompleteTimer) / IntroTime);
				}

				//Brief pause after intro fade in
				if ( !_Fader.gameObject.activeSelf && Input.GetButtonUp("Fire1") )
				{
					// Reached only after the fader's object has gone inactive and Fire1 has been
					// released.
					_preGameScreen.gameObject.SetActive(false);
					_state = GameState.Playing;

					if (HUD && _ShowTime)
					{
						HUD.SetActive(true);
					}
				}

				// The wider bounds are checked even before play starts, so drifting out during the
				// intro also fails the run.
				if (FinalBoundsCheck())
				{
					EventFailed();
				}

				LevelCompleteTimer += Time.deltaTime;
				break;

			case GameState.Playing:
				timer += Time.deltaTime;

				// The last Playing frame becomes the end time used once the results show.
				_GameEndTime = Time.time;

				break;

			case GameState.FinishedWin:
				if (HUD)
				{
					HUD.SetActive(false);
				}

				float WaitTimeWin = 1.0f;

				if (_Fader)
				{ 
					// The fade rises with the timer from 0 to 1 over WaitTimeWin; while a delay
					// keeps the timer negative, the value passed is below 0.
					_Fader.SetFade((1 - (WaitTimeWin - LevelCompleteTimer) / WaitTimeWin));
				}

				if (LevelCompleteTimer > WaitTimeWin)
				{
					ShowResults();
				}

				LevelCompleteTimer += Time.deltaTime;

				break;

			case GameState.FinishedFail:
				if (HUD)
				{
					HUD.SetActive(false);
				}

				// A crash fades out twice as fast as a win.
				float WaitTimeFail = 0.5f;

				if (_Fader )
				{ 
					_Fader.SetFade((1 - (WaitTimeFail - LevelCompleteTimer) / WaitTimeFail));
				}

				if (LevelCompleteTimer > WaitTimeFail)
				{
					ShowCrash();
				}

				LevelCompleteTimer += Time.deltaTime;

				break;

			case GameState.FinishedShowResult:

				float ResultFadeInTime = 1.0f;
				if (_Fader)
				{
					LevelCompleteTimer = Mathf.Clamp(LevelCompleteTimer, 0.0f, ResultFadeInTime);
					_Fader.SetFade((ResultFadeInTime - LevelCompleteTimer) / ResultFadeInTime);
				}

				// Fire1 on the results screen starts the exit fade.
				if (Input.GetButtonDown("Fire1"))
				{
					LevelCompleteTimer = 0.0f;
					_state = GameState.FinishedExit;
				}

				LevelCompleteTimer += Time.deltaTime;

				break;

			// This branch only fades in; leaving the crash screen goes through ExitToMenu.
			case GameState.FinshedCrash:
				float CrashFadeInTime = 1.0f;

				if (_Fader)
				{
					LevelCompleteTimer = Mathf.Clamp(LevelCompleteTimer, 0.0f, CrashFadeInTime);
					_Fader.SetFade((CrashFadeInTime - LevelCompleteTimer) / CrashFadeInTime);
				}

				LevelCompleteTimer += Time.deltaTime;

				break;

			case GameState.FinishedExit:
				float WaitTime = 1.0f;

				if (_Fader)
				{
					_Fader.SetFade((1 - (WaitTime - LevelCompleteTimer) / WaitTime));
				}

				if (LevelCompleteTimer > WaitTime)
				{
					// Returns to the scene FrontendManager last left, or to MainMenu when none was
					// recorded this session.
					string lastLevel = FrontendManager.GetLastLevel();
					FollowCam._sCamScale = 1.0f;
					if (lastLevel != null)
					{
						SceneManager.LoadScene(lastLevel);
					}
					else
					{
						SceneManager.LoadScene("MainMenu");
					}
				}

				LevelCompleteTimer += Time.deltaTime;

				break;

			case GameState.Paused:
				break;
		}
    }
}
