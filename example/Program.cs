using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host, doing Unity's part: loads Startup (or the scene named as the first argument), then
/// plays the controller script read from standard input and prints what the player would see.
/// </summary>
public static class Program
{
	static readonly List<string> heldAxes = new List<string>();

	public static void Main(string[] args)
	{
		Engine.SceneLoaded += name => Console.WriteLine("scene " + name);
		Boot(args.Length > 0 ? args[0] : "Startup", Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt"));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string status = Run(line);
			if (status != null)
			{
				Console.WriteLine(status);
			}
		}
	}

	/// <summary>
	/// Progress is kept in prefsFile; sky captures go under Application.dataPath/Tex/Skys. A scene
	/// other than Startup starts from the progress that Startup would have loaded.
	/// </summary>
	public static void Boot(string scene, string prefsFile)
	{
		PlayerPrefs.path = prefsFile;
		if (scene != "Startup")
		{
			GameManager.LoadSaveData();
		}
		Directory.CreateDirectory(Path.Combine(Application.dataPath, "Tex", "Skys"));
		Scenes.Register();
		SceneManager.LoadScene(scene);
	}

	/// <summary>
	/// One script line, `N [Axis=value]... [Button]...`: the inputs are held for N frames, buttons
	/// pressed on the first and released after the last; `Joysticks=n` plugs in n controllers.
	/// Returns the status line, or null for a blank or # line.
	/// </summary>
	public static string Run(string line)
	{
		string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0 || parts[0].StartsWith("#"))
		{
			return null;
		}
		foreach (string axis in heldAxes)
		{
			Input.SetAxis(axis, 0);
		}
		heldAxes.Clear();
		List<string> buttons = new List<string>();
		for (int i = 1; i < parts.Length; i++)
		{
			string[] kv = parts[i].Split('=');
			if (kv.Length == 1)
			{
				buttons.Add(kv[0]);
				Input.SetButton(kv[0], true);
			}
			else if (kv[0] == "Joysticks")
			{
				Input.SetJoysticks(new string[int.Parse(kv[1])]);
			}
			else
			{
				heldAxes.Add(kv[0]);
				Input.SetAxis(kv[0], float.Parse(kv[1], CultureInfo.InvariantCulture));
			}
		}
		int frames = int.Parse(parts[0]);
		for (int f = 0; f < frames; f++)
		{
			Engine.Frame();
		}
		foreach (string button in buttons)
		{
			Input.SetButton(button, false);
		}
		return Status();
	}

	/// <summary>
	/// Frame, scene, the level's state, play time and vehicle position, and every active text.
	/// </summary>
	public static string Status()
	{
		string status = "frame " + Engine.frameCount + " " + SceneManager.GetActiveScene().name;
		GameManager manager = UnityEngine.Object.FindObjectOfType<GameManager>();
		if (manager)
		{
			string state = manager.IsIntro() ? "intro" : (manager.IsInGame() ? "playing" : "finished");
			status += " " + state + " " + manager.GetPlayTime().ToString("F1", CultureInfo.InvariantCulture) + "s";
			Vehicle vehicle = UnityEngine.Object.FindObjectOfType<Vehicle>();
			if (vehicle)
			{
				status += " at " + vehicle.transform.position;
			}
		}
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
		{
			if (text.text != "")
			{
				status += " | " + text.text.Replace("\n", " ");
			}
		}
		return status;
	}
}
