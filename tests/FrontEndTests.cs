/*
 * Drives the menu scenes through Host, each test starting as a fresh launch and optionally loading
 * a prefs file written by SavedPrefs. It then plays script lines and stick pushes and checks the
 * active scene, the menu highlight, the sounds playing, the GameManager and FollowCam statics and
 * what was saved. All tests share static game state and one prefs path; Host.Start resets them at
 * the top of each test, so every test sets up what it needs after its own Start call.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The menus and progress, driven through the example's scenes.
/// </summary>
public class FrontEndTests
{
	/// <summary>
	/// Writes a temp prefs file with a PWSave line first, which is the value GradeTests reads back
	/// after a real save, then one line per space-separated pair; "Score0=3 Music=0" becomes three
	/// lines in all.
	/// </summary>
	static string SavedPrefs(string lines)
	{
		string path = Path.GetTempFileName();
		File.WriteAllText(path, "PWSave=12345\n" + lines.Replace(' ', '\n'));
		return path;
	}

	/// <summary>
	/// Looked up on every get, so it finds the manager in whichever scene is active at that moment.
	/// </summary>
	static SoundEffectManager Sounds
	{
		get { return Host.Find<SoundEffectManager>(); }
	}

	[Fact]
	public void BootLoadsSavesThenFadesToTheTitle()
	{
		// The saved values are already in the statics before any script line runs: Score0 is read
		// as Micro1A's score and SelectedCamera as the default camera mode.
		Host.Start("Startup", SavedPrefs("Score0=3 Music=0 SelectedCamera=2"));
		Assert.Equal(3, GameManager.GetScore(GameManager.GameLevel.Micro1A));
		Assert.Equal(0, GameManager._Music);
		Assert.Equal(2, FollowCam._DefaultcamMode);
		// Boot takes 165 lines to start fading, then 45 more to reach the title (210 in all, as
		// MusicOptionFlipsTheOneKeptPlayer relies on).
		Host.Run("165");
		Assert.Equal("Startup", Host.Scene);
		Assert.True(Host.Find<Fader>().gameObject.activeSelf);
		Host.Run("45");
		Assert.Equal("TitleScreen", Host.Scene);
	}

	[Fact]
	public void StickMovesTheHighlightByStepsAndRowsAndWraps()
	{
		Host.Start("World1");
		Host.Run("55");
		MenuSelector menu = Host.Find<MenuSelector>();
		// One right push moves from item 0 to 1, plays the select sound, scales the new item past
		// 1.04 and returns the old one to unit scale.
		Host.Run("5 Horizontal=1");
		Assert.Equal(1, menu.GetCurrentSelection());
		Assert.True(Sounds._Select.isPlaying);
		Assert.True(menu._items[1].transform.localScale.x > 1.04f);
		Assert.Equal(Vector3.one.x, menu._items[0].transform.localScale.x);
		Host.Run("1");
		// Two left pushes from 1 go to 0 and then wrap to the last index, 8.
		Host.Push("Horizontal", -1, 2);
		Assert.Equal(8, menu.GetCurrentSelection());
		// Vertically a push moves six places: −1 takes 8 to 2 and +1 takes 2 back to 8.
		Host.Push("Vertical", -1);
		Assert.Equal(2, menu.GetCurrentSelection());
		Host.Push("Vertical", 1);
		Assert.Equal(8, menu.GetCurrentSelection());
		// With SwapXY the axes trade roles and signs: Horizontal +1 acts as Vertical −1 (8 to 2),
		// and Vertical −1 acts as a right step (2 to 3).
		menu.SwapXY = true;
		Host.Push("Horizontal", 1);
		Assert.Equal(2, menu.GetCurrentSelection());
		Host.Push("Vertical", -1);
		Assert.Equal(3, menu.GetCurrentSelection());
		// Item 3 of World1's select opens Micro1B.
		Host.Run("1 Fire1");
		Assert.True(Sounds._Accept.isPlaying);
		Host.Run("55");
		Assert.Equal("Micro1B", Host.Scene);
	}

	[Fact]
	public void ItemsLoadTheirSceneThroughAFade()
	{
		// A first run goes from Play to the camera choice.
		Host.Start("TitleScreen");
		// 25 lines after accepting Play, the fader is up but the scene has not changed yet; the
		// load finishes within the next 30.
		Host.Run("55", "1 Fire1", "25");
		Assert.Equal("TitleScreen", Host.Scene);
		Assert.True(Host.Find<Fader>().gameObject.activeSelf);
		Host.Run("30");
		Assert.Equal("CameraSelect", Host.Scene);
		Host.Run("55", "1 Fire1", "55");
		Assert.Equal("MainMenu", Host.Scene);

		// A locked world does nothing.
		Host.Run("55");
		// On fresh prefs, item 1 of the main menu is a locked world, so accepting it leaves the
		// scene as it is.
		Host.Push("Horizontal", 1);
		Host.Run("1 Fire1", "55");
		Assert.Equal("MainMenu", Host.Scene);

		// Quit from a level's pause menu goes back to the previous scene.
		Host.Push("Horizontal", -1);
		// Item 0 opens World1, whose item 0 is Micro1A.
		Host.Run("1 Fire1", "55", "1 Fire1", "55");
		Assert.Equal("Micro1A", Host.Scene);
		// After the intro, Menu opens the pause menu, and two right pushes reach its quit item.
		Host.Run("55", "1 Fire1", "5", "1 Menu");
		Host.Push("Horizontal", 1, 2);
		Host.Run("1 Fire1", "55");
		Assert.Equal("World1", Host.Scene);
	}

	[Fact]
	public void BackPlaysItsSoundAndReturns()
	{
		Host.Start("Options");
		// Fire2 backs out of Options on its own, with no menu item selected.
		Host.Run("55", "1 Fire2");
		Assert.True(Sounds._Back.isPlaying);
		Host.Run("55");
		Assert.Equal("TitleScreen", Host.Scene);
	}

	[Fact]
	public void MusicOptionFlipsTheOneKeptPlayer()
	{
		Host.Start("Startup");
		// 210 lines takes boot all the way to the title, as in the boot test.
		Host.Run("210");
		Assert.Equal("TitleScreen", Host.Scene);
		// MusicPlayer.sMusicPlayer holds the single player, and the same instance survives the
		// move to Options.
		Assert.Single(Object.FindObjectsOfType<MusicPlayer>());
		MusicPlayer music = MusicPlayer.sMusicPlayer;
		Host.Push("Horizontal", 1);
		Host.Run("1 Fire1", "55");
		Assert.Equal("Options", Host.Scene);
		Assert.Same(music, Host.Find<MusicPlayer>());
		// The first Options item toggles music: the first press sets _Music to 0, stops the source
		// and shows "Off", and a second press restores it.
		Host.Run("1 Fire1", "1");
		Assert.Equal(0, GameManager._Music);
		Assert.False(music.GetComponent<AudioSource>().isPlaying);
		Assert.True(Host.Shows("Off"));
		Host.Run("1 Fire1", "1");
		Assert.True(music.GetComponent<AudioSource>().isPlaying);
		Assert.True(Host.Shows("On"));
	}

	[Fact]
	public void CameraChoiceSetsTheDefaultMode()
	{
		Host.Start("CameraSelect");
		Host.Run("55");
		Assert.True(Host.Shows("First Person"));
		// The mode changes on each push, before anything is accepted: one push gives mode 1,
		// "Third Person".
		Host.Push("Horizontal", 1);
		Assert.Equal(1, FollowCam._DefaultcamMode);
		Assert.True(Host.Shows("Third Person"));
		Host.Push("Horizontal", 1);
		Assert.True(Host.Shows("Toy Cam"));
	}

	[Fact]
	public void DeleteSavesClearsProgressAndReloads()
	{
		Host.Start("Options");
		// Progress and a camera choice are saved first, so the delete has something to clear.
		GameManager.UnlockAll();
		FollowCam._DefaultcamMode = 2;
		GameManager.SaveGameData();
		Host.Run("55");
		// Options item 2, reached with two right pushes, deletes the saves and reloads to the
		// title.
		Host.Push("Horizontal", 1, 2);
		Host.Run("1 Fire1", "55");
		Assert.Equal("TitleScreen", Host.Scene);
		Assert.Equal(0, GameManager.GetTotalPoints());
		// −1 stands for no camera chosen yet.
		Assert.Equal(-1, FollowCam._DefaultcamMode);
		// Pointing PlayerPrefs at the test's file makes the read see what the game wrote, not an
		// earlier test's file.
		PlayerPrefs.path = Host.Prefs;
		Assert.Equal(0, PlayerPrefs.GetInt("PWSave"));
	}

	[Fact]
	public void ControllerPromptFollowsTheJoysticks()
	{
		Host.Start("TitleScreen");
		ShowControllerDialogue prompt = Host.Find<ShowControllerDialogue>();
		// With no joystick the prompt replaces Play; with one connected, Play comes back.
		Host.Run("1 Joysticks=0");
		Assert.True(prompt._Dialogue.activeSelf);
		Assert.False(prompt._Play.activeSelf);
		Host.Run("1 Joysticks=1");
		Assert.False(prompt._Dialogue.activeSelf);
		Assert.True(prompt._Play.activeSelf);
	}

	[Fact]
	public void LevelSelectReopensOnItsLastItemUntilTheMainMenuClearsIt()
	{
		Host.Start("World1");
		Host.Run("55");
		// Two pushes select index 2, Skydive1A; the run then enters it, starts play, pauses with
		// Menu and quits.
		Host.Push("Horizontal", 1, 2);
		Host.Run("1 Fire1", "55", "55", "1 Fire1", "5", "1 Menu");
		Assert.Equal("Skydive1A", Host.Scene);
		Host.Push("Horizontal", 1, 2);
		Host.Run("1 Fire1", "55");
		Assert.Equal("World1", Host.Scene);
		Host.Run("1");
		// The level select remembers its last item across the level, because the selection is
		// stored statically (Host.Start resets it with ResetStoredSelection).
		Assert.Equal(2, Host.Find<MenuSelector>().GetCurrentSelection());
		// Backing out to the main menu and re-entering World1 clears the stored item, so the
		// highlight starts at 0.
		Host.Run("1 Fire2", "55", "1 Fire1", "55", "1");
		Assert.Equal("World1", Host.Scene);
		Assert.Equal(0, Host.Find<MenuSelector>().GetCurrentSelection());
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		Host.Start("CameraSelect");
		// UnlockAll, music off and camera mode 1 are written to Host.Prefs when the camera choice
		// is accepted.
		GameManager.UnlockAll();
		GameManager._Music = 0;
		Host.Run("55");
		Host.Push("Horizontal", 1);
		Host.Run("1 Fire1", "55", "1");
		Assert.Equal("MainMenu", Host.Scene);

		// Starting again with the same file acts as a relaunch: 81 is the total UnlockAll gives,
		// as the cheat test also shows.
		Host.Start("Startup", Host.Prefs);
		Assert.Equal(81, GameManager.GetTotalPoints());
		Assert.Equal(1, ShowUnlockedLevel.PrevCredits);
		Assert.Equal(1, FollowCam._DefaultcamMode);
		Assert.Equal(0, GameManager._Music);
		Host.Run("1");
		Assert.False(MusicPlayer.sMusicPlayer.GetComponent<AudioSource>().isPlaying);

		// A level started directly also loads the saved progress.
		Host.Start("Micro1A", Host.Prefs);
		Assert.Equal(81, GameManager.GetTotalPoints());
	}

	[Fact]
	public void LocksAndWingsFollowTheGrades()
	{
		// Seven levels, all at 3 except level 1 at 1, with the first unlock already announced.
		string prefs = SavedPrefs("Score0=3 Score1=1 Score2=3 Score3=3 Score4=3 Score5=3 Score6=3 PrevUnlockedL1=1");
		Host.Start("MainMenu", prefs);
		Host.Run("1");
		UnlockSystem locks = Host.Find<UnlockSystem>();
		Assert.False(locks.Lock1.activeSelf);
		Assert.True(locks.Lock2.activeSelf && locks.Lock3.activeSelf);
		// With these grades only the first world is open, and the second asks for 35 wings.
		Assert.True(locks.Item1.Usable);
		Assert.False(locks.Item2.Usable || locks.Item3.Usable);
		Assert.Equal("Win 35 Wings\nto unlock", locks.Text2.text);

		Host.Start("World1", prefs);
		Host.Run("1");
		// wings[i] is read as level i's wings: level 0 at 3 shows its third wing, level 1 at 1
		// shows only the first, and level 7, with no score, shows none.
		WingSystem[] wings = Object.FindObjectsOfType<WingSystem>();
		Assert.True(wings[0].Wing3.activeSelf);
		Assert.True(wings[1].Wing1.activeSelf);
		Assert.False(wings[1].Wing2.activeSelf);
		Assert.False(wings[7].Wing1.activeSelf);
	}

	[Fact]
	public void NewlyCrossedThresholdsAreAnnounced()
	{
		// Five levels at 3 cross the first threshold, which has not been announced, so the main
		// menu goes to UnlockScreen and records PrevUnlockedL1.
		Host.Start("MainMenu", SavedPrefs("Score0=3 Score1=3 Score2=3 Score3=3 Score4=3"));
		Host.Run("2");
		Assert.Equal("UnlockScreen", Host.Scene);
		Assert.True(Host.Shows("Snowy Peak"));
		PlayerPrefs.path = Host.Prefs;
		Assert.Equal(1, PlayerPrefs.GetInt("PrevUnlockedL1"));

		string all = "";
		// Builds " Score0=3 Score1=3 …" for every level, so every threshold is crossed.
		for (int i = 0; i < (int)GameManager.GameLevel.NumLevels; i++)
		{
			all += " Score" + i + "=3";
		}
		Host.Start("MainMenu", SavedPrefs("PrevUnlockedL1=1 PrevUnlockedL2=1 PrevUnlockedL3=1" + all));
		Host.Run("2");
		// With every unlock already announced and all levels at top grade, the main menu goes to
		// Credits instead.
		Assert.Equal("Credits", Host.Scene);
	}

	[Fact]
	public void CheatSequenceUnlocksEverything()
	{
		Host.Start("TitleScreen");
		// The first twelve pushes of the sequence change nothing; the thirteenth, a right push,
		// completes it.
		foreach (char push in "LRLLRRLLLRRR")
		{
			Host.Push("Horizontal", push == 'L' ? -1 : 1);
		}
		Assert.Equal(0, GameManager.GetTotalPoints());
		Host.Push("Horizontal", 1);
		Assert.Equal(81, GameManager.GetTotalPoints());
		Assert.True(Sounds._Collect.isPlaying);
	}
}
