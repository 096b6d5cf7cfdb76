// Stand-in for the Unity engine's runtime services: Time, the controller Input, PlayerPrefs saved
// to a file, Application, Debug, Gizmos, Animation, AudioSource and the SceneManager. Devices are
// plain: they keep their state and do nothing more. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float frameDelta;
		internal static bool inFixedStep;

		public static float time { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;

		/// <summary>
		/// The frame's scaled time; inside FixedUpdate, the fixed step.
		/// </summary>
		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : frameDelta; }
		}

		internal static void BeginFrame(float realDelta)
		{
			frameDelta = realDelta * timeScale;
			time += frameDelta;
		}

		internal static void Reset()
		{
			time = 0;
			frameDelta = 0;
			timeScale = 1;
		}
	}

	/// <summary>
	/// The controller: the host sets axes, buttons and the joysticks plugged in, and each frame the
	/// buttons' edges are taken.
	/// </summary>
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>();
		static HashSet<string> wasHeld = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>();
		static HashSet<string> up = new HashSet<string>();
		static string[] joysticks = { "Controller" };

		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static void SetButton(string name, bool pressed)
		{
			if (pressed)
			{
				held.Add(name);
			}
			else
			{
				held.Remove(name);
			}
		}

		public static void SetJoysticks(params string[] names) { joysticks = names; }

		internal static void NextFrame()
		{
			down = new HashSet<string>(held.Except(wasHeld));
			up = new HashSet<string>(wasHeld.Except(held));
			wasHeld = new HashSet<string>(held);
		}

		internal static void Reset()
		{
			axes.Clear();
			held.Clear();
			wasHeld.Clear();
			down.Clear();
			up.Clear();
			joysticks = new[] { "Controller" };
		}

		/// <summary>
		/// A held button reads 1 from the axis of its name.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			if (held.Contains(axisName))
			{
				return 1;
			}
			return axes.TryGetValue(axisName, out float v) ? v : 0;
		}

		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }
		public static string[] GetJoystickNames() { return joysticks; }
	}

	/// <summary>
	/// Int values, written to a file of key=value lines by Save and read back from it at the first
	/// use after the program starts.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string _path = "PlayerPrefs.txt";

		/// <summary>
		/// The stand-in's own: the file, set by the host; its values are read again.
		/// </summary>
		public static string path
		{
			get { return _path; }
			set
			{
				_path = value;
				values = null;
			}
		}

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(_path))
					{
						foreach (string line in File.ReadAllLines(_path))
						{
							string[] kv = line.Split('=');
							values[kv[0]] = int.Parse(kv[1]);
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save() { File.WriteAllLines(_path, Values.Select(kv => kv.Key + "=" + kv.Value)); }
	}

	public static class Application
	{
		public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		public static int targetFrameRate = -1;

		public static bool isEditor
		{
			get { return false; }
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }

		/// <summary>
		/// Editor drawing: nothing to do here.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color)) { }
	}

	/// <summary>
	/// Editor drawing: nothing to do here.
	/// </summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public enum AnimationBlendMode
	{
		Blend,
		Additive
	}

	public enum PlayMode
	{
		StopSameLayer,
		StopAll
	}

	public class AnimationState
	{
		public string name;
		public float length = 1;
		public float time;
		public float speed = 1;
		public int layer;
		public float weight;
		public AnimationBlendMode blendMode;
		public bool enabled;
		readonly List<Transform> mixingTransforms = new List<Transform>();

		public float normalizedTime
		{
			get { return time / length; }
			set { time = value * length; }
		}

		public void AddMixingTransform(Transform mix, bool recursive = true) { mixingTransforms.Add(mix); }
	}

	/// <summary>
	/// Named states whose time runs on by speed x deltaTime while they play; no pose is computed.
	/// </summary>
	public class Animation : Behaviour
	{
		readonly List<AnimationState> states = new List<AnimationState>();

		/// <summary>
		/// The stand-in's own: adds a clip's state; the first one added plays from the start.
		/// </summary>
		public AnimationState AddClip(string name, float length)
		{
			AnimationState state = new AnimationState { name = name, length = length, enabled = states.Count == 0 };
			states.Add(state);
			return state;
		}

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = this[animation];
			foreach (AnimationState s in states)
			{
				if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer))
				{
					s.enabled = false;
				}
			}
			if (!state.enabled)
			{
				state.time = 0;
				state.enabled = true;
			}
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public bool IsPlaying(string name)
		{
			return this[name].enabled;
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states)
			{
				if (s.enabled)
				{
					s.time += s.speed * dt;
				}
			}
		}
	}

	public class AudioSource : Behaviour
	{
		bool paused;
		public float volume = 1;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			paused = false;
		}

		public void Stop()
		{
			isPlaying = false;
			paused = false;
		}

		public void Pause()
		{
			paused = isPlaying;
			isPlaying = false;
		}

		public void UnPause()
		{
			isPlaying |= paused;
			paused = false;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// <summary>
		/// Asked for during a frame, the load happens at the frame's end.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			Engine.RequestLoad(sceneName);
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = Engine.activeScene };
		}
	}
}
