// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with the script messages found by name. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : (other == null && IsNull(this));
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Destroy takes effect at once here and sends no OnDisable or OnDestroy, unlike Unity,
		/// which sends those messages and destroys the object at the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
			{
				go.DestroyTree();
			}
			else if (obj is Component c && !(obj is Transform))
			{
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else if (!ReferenceEquals(obj, null))
			{
				obj.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.Live<T>().ToArray();
		}

		/// <summary>
		/// A component of T or a subclass on an active GameObject, else null.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.destroyed && go.activeInHierarchy)
				{
					foreach (Component c in go.components)
					{
						if (c is T t)
						{
							return t;
						}
					}
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		bool active = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; }

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			// RequireComponent attributes are not read in this stub, so no required component is
			// added alongside, unlike Unity, which adds any that are missing.
			if (!Engine.building && activeInHierarchy && c is MonoBehaviour mb)
			{
				Engine.Awaken(mb);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Deactivating sends no OnDisable in this stub, unlike Unity; only a change to active in
		/// the hierarchy sends messages (Awake and OnEnable).
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy && !Engine.building)
			{
				Engine.ActivateTree(this);
			}
		}

		internal void DestroyTree()
		{
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (Component c in components)
			{
				c.destroyed = true;
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.DestroyTree();
			}
			transform.parent?.children.Remove(transform);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				bool was = _enabled;
				_enabled = value;
				// Setting enabled to false sends no OnDisable in this stub, unlike Unity, which
				// sends it to an enabled behaviour on an active object.
				if (!was && value && this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
				{
					Engine.Send(mb, "OnEnable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
	}

	public class Transform : Component
	{
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localScale = Vector3.one;

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value.normalized; }
		}

		internal Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		/// <summary>
		/// Setting the parent keeps the world position and rotation.
		/// </summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root
		{
			get { return _parent == null ? this : _parent.root; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}
	}

	/// <summary>
	/// The host's side of the stand-in: scenes registered by name, and the frame loop that sends the
	/// script messages in Unity's order.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool building;
		static bool inFrame;
		static string pendingScene;
		static float fixedTime;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		internal static string activeScene = "";

		/// <summary>
		/// Called after each scene load with the scene's name.
		/// </summary>
		public static event Action<string> SceneLoaded;

		public static int frameCount { get; private set; }

		public static void AddScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>
		/// Ends every object, the kept ones too, and sets time, input and the loaded scene back to a
		/// program start.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				Object.Destroy(go);
			}
			activeScene = "";
			pendingScene = null;
			frameCount = 0;
			fixedTime = 0;
			Time.Reset();
			Input.Reset();
		}

		internal static void RequestLoad(string name)
		{
			if (inFrame)
			{
				pendingScene = name;
			}
			else
			{
				Load(name);
			}
		}

		static void Load(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				// An unregistered scene throws here, unlike Unity, which logs an error and loads
				// nothing.
				throw new ArgumentException("Scene '" + name + "' is not registered with the stand-in");
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null && !go.keep)
				{
					Object.Destroy(go);
				}
			}
			activeScene = name;
			int first = objects.Count;
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
			{
				if (!go.destroyed && go.transform.parent == null && go.activeSelf)
				{
					ActivateTree(go);
				}
			}
			SceneLoaded?.Invoke(name);
		}

		internal static void ActivateTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && !go.destroyed && go.activeInHierarchy)
				{
					Awaken(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					ActivateTree(child.gameObject);
				}
			}
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed)
			{
				Send(mb, "OnEnable");
			}
		}

		static MethodInfo Find(Type type, string message)
		{
			if (!messages.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == message)
						{
							method = m;
						}
					}
				}
				messages[(type, message)] = method;
			}
			return method;
		}

		/// <summary>
		/// Sends a message to every enabled behaviour on one object.
		/// </summary>
		internal static void SendToObject(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.enabled)
				{
					Send(mb, message, args);
				}
			}
		}

		internal static void Send(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo method = Find(mb.GetType(), message);
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(mb, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				// An exception from a message leaves Send and stops the messages still due that
				// frame, unlike Unity, which logs it and goes on to the other behaviours.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>
		/// Sends a message to every enabled, started behaviour on an active object, in creation order.
		/// </summary>
		static void SendAll(string message)
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
			{
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
				{
					Send(mb, message);
				}
			}
		}

		internal static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.activeInHierarchy)
				{
					foreach (Component c in go.components)
					{
						if (c is T t)
						{
							list.Add(t);
						}
					}
				}
			}
			return list;
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
			{
				if (!mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			}
		}

		/// <summary>
		/// One frame of 0.02 s real time: fixed steps with physics, Update, animation, LateUpdate,
		/// the render messages, then any scene load asked for during the frame.
		/// </summary>
		public static void Frame()
		{
			inFrame = true;
			Input.NextFrame();
			Time.BeginFrame(0.02f);
			RunStarts();
			fixedTime += Time.deltaTime;
			while (Time.timeScale > 0 && fixedTime >= Time.fixedDeltaTime * 0.999f)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				SendAll("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			RunStarts();
			SendAll("Update");
			foreach (Animation anim in Live<Animation>())
			{
				if (anim.enabled)
				{
					anim.Advance(Time.deltaTime);
				}
			}
			SendAll("LateUpdate");
			Render();
			frameCount++;
			inFrame = false;
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				Load(scene);
			}
		}

		static void Render()
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
			{
				Renderer r = mb.GetComponent<Renderer>();
				if (mb.started && mb.enabled && r != null && r.enabled)
				{
					Send(mb, "OnWillRenderObject");
				}
			}
			foreach (Camera cam in Live<Camera>())
			{
				if (!cam.enabled)
				{
					continue;
				}
				RenderTexture source = cam.Render();
				RenderTexture destination = cam.targetTexture ? cam.targetTexture : new RenderTexture(source.width, source.height, 24);
				SendToObject(cam.gameObject, "OnPreRender");
				SendToObject(cam.gameObject, "OnRenderImage", source, destination);
			}
		}
	}
}
