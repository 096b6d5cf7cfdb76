/*
 * Checks GameManager's grading directly on components, without loading a scene. Level resets the
 * engine, points PlayerPrefs at a new temp file, clears the save data and creates a RingManager of
 * the chosen score type plus a GameManager for the level. The tests then read GetGrade's
 * boundaries, GradeToWings, and how EventComplete keeps and saves the best score.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GradeTests
{
	static GameManager Level(GameManager.GameLevel level, RingManager.ScoreType type)
	{
		Engine.Reset();
		PlayerPrefs.path = Path.GetTempFileName();
		GameManager.ResetSaveGameData();
		RingManager rings = new GameObject("Rings").AddComponent<RingManager>();
		rings._type = type;
		GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
		manager._Level = level;
		return manager;
	}

	[Fact]
	public void TimeRatioToTargetGivesTheGrade()
	{
		// Micro1A's target is 45 s.
		GameManager manager = Level(GameManager.GameLevel.Micro1A, RingManager.ScoreType.Time);
		// Against a 45 s target, times under it give A, from 45 up to 67.4 give B, 67.5 (1.5 × 45)
		// gives C and 90 (2 × 45) gives D.
		Assert.Equal(GameManager.Grading.A, manager.GetGrade(44.9f));
		Assert.Equal(GameManager.Grading.B, manager.GetGrade(45f));
		Assert.Equal(GameManager.Grading.B, manager.GetGrade(67.4f));
		Assert.Equal(GameManager.Grading.C, manager.GetGrade(67.5f));
		Assert.Equal(GameManager.Grading.D, manager.GetGrade(90f));
	}

	[Fact]
	public void RingCountGivesTheGrade()
	{
		// Skydive1A wants 5 rings for an A.
		GameManager manager = Level(GameManager.GameLevel.Skydive1A, RingManager.ScoreType.Points);
		// Each ring short of 5 drops one grade, and a D has a single space for wings.
		Assert.Equal(GameManager.Grading.A, manager.GetGrade(5));
		Assert.Equal(GameManager.Grading.B, manager.GetGrade(4));
		Assert.Equal(GameManager.Grading.C, manager.GetGrade(3));
		Assert.Equal(GameManager.Grading.D, manager.GetGrade(2));
		Assert.Equal(" ", manager.GradeToWings(GameManager.Grading.D));
	}

	[Fact]
	public void ABetterGradeIsKeptAWorseIsNotAndBothAreSaved()
	{
		// A timed level completed in its intro has played 0 s: an A.
		GameManager manager = Level(GameManager.GameLevel.Chopper1A, RingManager.ScoreType.Time);
		manager.EventComplete(0);
		Assert.Equal(3, GameManager.GetScore(GameManager.GameLevel.Chopper1A));
		// EventComplete writes the score to prefs at once; Chopper1A is stored as Score1.
		Assert.Equal(3, PlayerPrefs.GetInt("Score1"));

		// A ring level with no rings collected is a D, which leaves the A in place.
		PlayerPrefs.DeleteAll();
		// The first RingManager is removed so the new points-type one is the one used.
		Object.Destroy(Object.FindObjectOfType<RingManager>().gameObject);
		RingManager rings = new GameObject("Rings").AddComponent<RingManager>();
		rings._type = RingManager.ScoreType.Points;
		GameManager again = new GameObject("GameManager").AddComponent<GameManager>();
		again._Level = GameManager.GameLevel.Chopper1A;
		again.EventComplete(0);
		Assert.Equal(3, GameManager.GetScore(GameManager.GameLevel.Chopper1A));
		// The save writes the PWSave value alongside the kept score.
		Assert.Equal(12345, PlayerPrefs.GetInt("PWSave"));
		Assert.Equal(3, PlayerPrefs.GetInt("Score1"));
	}
}
