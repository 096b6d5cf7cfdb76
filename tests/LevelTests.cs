/*
 * Plays levels from World1's level select through the intro, the course and the results screen.
 * Play opens the level at an index, and MoveTo places the vehicle at rest and runs lines so its
 * triggers react. Ring reads RingManager's children in course order, and FlyCourse visits rings
 * 0–3 and then the landing zone at (0, 2, 800). The tests check the GameManager phases, the HUD
 * and result texts, the saved scores, pausing, out-of-bounds handling and the follow camera.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// A level from intro to results, started from the first world's level select.
/// </summary>
public class LevelTests
{
	/// <summary>
	/// Opens the level at the given index of World1 and plays until its intro is over.
	/// </summary>
	static GameObject Play(int index)
	{
		Host.Start("World1");
		Host.Run("55");
		// Right pushes from item 0, so index n is the level n places along.
		Host.Push("Horizontal", 1, index);
		// Fire1 is held through the intro for one line and then released on the final "1", which
		// starts play.
		Host.Run("1 Fire1", "55", "55", "1 Fire1", "1");
		return Host.Find<Vehicle>().gameObject;
	}

	static void MoveTo(GameObject player, Vector3 position, int frames = 2)
	{
		player.transform.position = position;
		// Zeroing the velocity keeps physics from carrying the plane off the spot before the
		// triggers run.
		player.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Host.Run(frames.ToString());
	}

	static Transform Ring(int i)
	{
		return Host.Find<RingManager>().transform.GetChild(i);
	}

	/// <summary>
	/// Flies the ring course by placing the plane at each ring, then sets it down in the zone.
	/// </summary>
	static void FlyCourse(GameObject player)
	{
		for (int i = 0; i < 4; i++)
		{
			MoveTo(player, Ring(i).position);
		}
		// The landing gets five lines so the zone can register the plane at rest.
		MoveTo(player, new Vector3(0, 2, 800), 5);
	}

	[Fact]
	public void TimedLevelRunsFromIntroToResultsAndBack()
	{
		Host.Start("World1");
		// While Fire1 is held the game stays in the intro, prompting to release it; the release on
		// the next line starts play.
		Host.Run("55", "1 Fire1", "55", "55", "20 Fire1");
		GameManager manager = Host.Find<GameManager>();
		Assert.True(manager.IsIntro());
		Assert.True(Host.Shows("Release Fire1 to start"));
		Host.Run("1");
		Assert.True(manager.IsInGame());
		// After 110 lines the timer shows whole seconds: "Time: 2".
		Host.Run("110");
		Assert.True(Host.Shows("Time: 2"));
		FlyCourse(Host.Find<Vehicle>().gameObject);
		Assert.True(manager.IsGameFinished());
		Host.Run("55");
		// The result shows the grade, three wings and the time against the 45 s target.
		Assert.True(Host.Shows("A\n@@@\n ( 2/45 sec )"));
		Assert.Equal(3, GameManager.GetScore(GameManager.GameLevel.Micro1A));
		PlayerPrefs.path = Host.Prefs;
		Assert.Equal(3, PlayerPrefs.GetInt("Score0"));
		Host.Run("1 Fire1", "55");
		Assert.Equal("World1", Host.Scene);
	}

	[Fact]
	public void RingCourseCountsOnlyTheCurrentRingThenTheLanding()
	{
		GameObject player = Play(0);
		// Only the current ring is live: reaching ring 1's spot while ring 0 is current collects
		// nothing, ring 1 stays hidden and ring 0 stays shown.
		MoveTo(player, Ring(1).position);
		Assert.True(Ring(0).gameObject.activeSelf);
		Assert.False(Ring(1).gameObject.activeSelf);
		Assert.Equal(Ring(1).position.z, Host.Find<RingMarker>().transform.position.z);
		// From a distant point the HUD arrow is shown and points from the camera toward ring 0
		// within one degree.
		MoveTo(player, new Vector3(100, 10, 150), 3);
		HUDArrow arrow = Host.Find<HUDArrow>();
		Assert.True(arrow.GetComponent<MeshRenderer>().enabled);
		Vector3 toRing = Ring(0).position - Camera.main.transform.position;
		Assert.True(Vector3.Angle(arrow.transform.forward, toRing) < 1);

		Vector3 size = Ring(0).localScale;
		// The current ring's scale animates between lines.
		Host.Run("7");
		Assert.NotEqual(size.x, Ring(0).localScale.x);

		MoveTo(player, Ring(0).position, 20);
		Assert.False(Ring(0).gameObject.activeSelf);
		Assert.Equal(1, Host.Find<RingManager>().GetNumRingsCollected());
		Assert.True(Ring(1).gameObject.activeSelf);
		// Landing with rings left does not finish the level. FlyCourse then revisits ring 0's
		// spot, where nothing is left, takes rings 1–3 and lands.
		MoveTo(player, new Vector3(0, 2, 800), 5);
		Assert.False(Host.Find<GameManager>().IsGameFinished());
		FlyCourse(player);
		Assert.True(Host.Find<RingManager>()._LandingIndicator.activeSelf);
		Assert.True(Host.Find<GameManager>().IsGameFinished());
	}

	[Fact]
	public void FreeRingsAreCollectedNearTheDiver()
	{
		Host.Play("Skydive1C");
		// Here a ring counts when it is near the diver; the running text reads D with one ring of
		// ten, and after all ten it reads A with three wings.
		Host.Run("1 Fire1", "100");
		Assert.Equal(1, Host.Find<RingManager>().GetNumRingsCollected());
		Assert.True(Host.Find<SoundEffectManager>()._Collect.isPlaying);
		Assert.True(Host.Shows("D\n \n ( 1/10 rings )"));
		Host.Run("100", "1 Fire1", "1500", "250");
		Assert.True(Host.Shows("A\n@@@\n ( 10/10 rings )"));
	}

	[Fact]
	public void CrashShowsTheCrashScreenWithRetryAndQuit()
	{
		Play(2);
		// Left alone for 400 lines after starting, the Skydive1A run crashes; the crash screen
		// appears 30 lines after the fade begins.
		Host.Run("1 Fire1", "400");
		Assert.True(Host.Find<SoundEffectManager>()._Crash.isPlaying);
		Assert.True(Host.Find<Fader>().gameObject.activeSelf);
		Host.Run("30");
		Assert.True(Host.Shows("Crashed!"));
		// Fire1 on the first item retries, reloading the level into its intro.
		Host.Run("1 Fire1", "55");
		Assert.Equal("Skydive1A", Host.Scene);
		Assert.True(Host.Find<GameManager>().IsIntro());

		// A second crash, then one right push selects quit, which returns to World1.
		Host.Run("55", "1 Fire1", "1", "1 Fire1", "400", "30");
		Host.Push("Horizontal", 1);
		Host.Run("1 Fire1", "55");
		Assert.Equal("World1", Host.Scene);
	}

	[Fact]
	public void WarningBlinksOutOfBoundsAndTheIntroFailsFurtherOut()
	{
		GameObject player = Play(0);
		GameObject warning = Host.Find<BoundsControl>().transform.GetChild(0).gameObject;
		MoveTo(player, new Vector3(4050, 20, 0), 1);
		bool shown = false;
		bool hidden = false;
		// The position is reset every line so the plane stays out of bounds; across 100 lines the
		// warning must be seen both on and off, that is, blinking.
		for (int i = 0; i < 100; i++)
		{
			player.transform.position = new Vector3(4050, 20, 0);
			Host.Run("1");
			shown |= warning.activeSelf;
			hidden |= !warning.activeSelf;
		}
		Assert.True(shown && hidden);
		Assert.False(Host.Find<GameManager>().IsGameFinished());

		// A level started directly stays in its intro; there the plane is not failed at 4050 but
		// is at 4150.
		Host.Start("Micro1A");
		player = Host.Find<Vehicle>().gameObject;
		MoveTo(player, new Vector3(4050, 1.9f, 0));
		Assert.False(Host.Find<GameManager>().IsGameFinished());
		MoveTo(player, new Vector3(4150, 1.9f, 0));
		Assert.True(Host.Find<GameManager>().IsGameFinished());
	}

	[Fact]
	public void PauseStopsTimeAndParksTheCameraUntilResumed()
	{
		Play(0);
		Transform rig = Host.Find<FollowCam>().transform;
		Vector3 before = rig.position;
		Host.Run("1 Menu");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Host.Find<PauseMenu>()._screen.activeSelf);
		// While paused the camera rig moves to the finish camera spot, play time stops, and Fire1
		// resumes and returns the rig to its place.
		Assert.Equal(Host.Find<FinishCamLocation>().transform.position.z, rig.position.z);
		float time = Host.Find<GameManager>().GetPlayTime();
		Host.Run("20");
		Assert.Equal(time, Host.Find<GameManager>().GetPlayTime());
		Host.Run("1 Fire1");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Host.Find<PauseMenu>()._screen.activeSelf);
		Assert.Equal(before.z, rig.position.z, 2);
	}

	[Fact]
	public void FollowCameraCyclesItsModesAndKeepsClear()
	{
		GameObject player = Play(0);
		FollowCam cam = Host.Find<FollowCam>();
		// The vehicle's last child is its head, hidden in mode 0, where the camera sits at the
		// head marker's height.
		GameObject head = player.transform.GetChild(player.transform.childCount - 1).gameObject;
		Assert.False(head.activeSelf);
		Assert.Equal(Host.Find<HeadPosMarker>().transform.position.y, cam.transform.position.y, 3);

		// Fire4 cycles the modes: mode 1 shows the head at 10 units away, the next press scales
		// the rig and _sCamScale to 10, and the third returns to mode 0.
		Host.Run("1 Fire4", "1");
		Assert.Equal(1, FollowCam._DefaultcamMode);
		Assert.True(head.activeSelf);
		Assert.Equal(10, (player.transform.position - cam.transform.position).magnitude, 2);

		Host.Run("1 Fire4", "1");
		Assert.Equal(10, cam.transform.localScale.x);
		Assert.Equal(10, FollowCam._sCamScale);
		Host.Run("1 Fire4", "1");
		Assert.Equal(0, FollowCam._DefaultcamMode);
		// A fourth press moves on from mode 0 as the first press did, before the clearance checks.
		Host.Run("1 Fire4", "1");

		// Placed straight above the plane, after one line the camera has moved more than 4 units
		// away horizontally.
		cam.transform.position = player.transform.position + new Vector3(0, 6, 0);
		Host.Run("1");
		Vector3 flat = player.transform.position - cam.transform.position;
		flat.y = 0;
		Assert.True(flat.magnitude > 4);

		// A 50 × 50 box halfway between the camera and the plane makes the camera close in to
		// under 9 units.
		GameObject wall = new GameObject("Wall");
		wall.transform.position = (player.transform.position + cam.transform.position) * 0.5f;
		wall.AddComponent<BoxCollider>().size = new Vector3(50, 1, 50);
		Host.Run("1");
		Assert.True((player.transform.position - cam.transform.position).magnitude < 9);
	}
}
