using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the example's scenes as a fresh program would and plays controller script lines on them.
/// </summary>
public static class Host
{
	public static string Prefs;

	/// <summary>
	/// A program start on the scene: the game's static state as at launch, prefs in the given file
	/// (a new one when none is given).
	/// </summary>
	public static void Start(string scene, string prefs = null)
	{
		Engine.Reset();
		GameManager.ResetSaveGameData();
		GameManager._Music = 1;
		MusicPlayer.sMusicPlayer = null;
		MenuSelector.ResetStoredSelection();
		Prefs = prefs ?? Path.GetTempFileName();
		Program.Boot(scene, Prefs);
	}

	/// <summary>
	/// Loads the level and plays until its intro is over; returns the vehicle.
	/// </summary>
	public static GameObject Play(string level)
	{
		Start(level);
		Run("55", "1 Fire1", "1");
		return Find<Vehicle>().gameObject;
	}

	public static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Program.Run(line);
		}
	}

	/// <summary>
	/// One push of the stick, then back to the centre.
	/// </summary>
	public static void Push(string axis, float value, int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			Run("2 " + axis + "=" + value, "1");
		}
	}

	public static string Scene
	{
		get { return SceneManager.GetActiveScene().name; }
	}

	public static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	public static bool Shows(string text)
	{
		return Object.FindObjectsOfType<TextMesh>().Any(t => t.text == text);
	}
}
