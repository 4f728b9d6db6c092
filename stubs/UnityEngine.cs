// Stand-in for the Unity engine: a plain tree of game objects with their components, a clock, the
// frame loop that the host drives through Engine.Step, scene loads and PlayerPrefs kept in a small
// file. There is no renderer, input or sound device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static void Destroy(Object obj)
		{
			DestroyImmediate(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			((GameObject)obj).Kill();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = !ReferenceEquals(a, null) && !a.destroyed;
			bool aliveB = !ReferenceEquals(b, null) && !b.destroyed;
			return aliveA == aliveB && (!aliveA || ReferenceEquals(a, b));
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;

		public Transform transform { get; private set; }

		public bool activeSelf { get { return active; } }

		internal bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			roots.Add(this);
		}

		public void SetActive(bool value)
		{
			active = value;
			if (activeInHierarchy)
			{
				WakeAll();
			}
		}

		/// <summary>
		/// Awake runs at once on an active object, else when the object first becomes active.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			if (activeInHierarchy)
			{
				Wake(component);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Calls the method, private ones too, on each component that has it.
		/// </summary>
		public void SendMessage(string methodName)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				received |= Engine.Call(component, methodName);
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// "a/b/c" walks from a root through active objects only.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			IEnumerable<Transform> level = roots.Select(root => root.transform);
			Transform found = null;
			foreach (string part in parts)
			{
				found = level.FirstOrDefault(t => t.gameObject.active && t.gameObject.name == part);
				if (found == null)
				{
					return null;
				}
				level = found.children;
			}
			return found.gameObject;
		}

		void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		static void Wake(Component component)
		{
			if (component is MonoBehaviour behaviour && !behaviour.awoken)
			{
				behaviour.awoken = true;
				Engine.Call(behaviour, "Awake");
			}
		}

		void WakeAll()
		{
			foreach (Component component in components.ToArray())
			{
				Wake(component);
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.active && !child.destroyed)
				{
					child.gameObject.WakeAll();
				}
			}
		}

		/// <summary>
		/// Runs OnDestroy on its components and its children's; their coroutines stop.
		/// </summary>
		internal void Kill()
		{
			if (destroyed)
			{
				return;
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Kill();
			}
			destroyed = true;
			foreach (Component component in components)
			{
				component.destroyed = true;
				if (component is MonoBehaviour behaviour && behaviour.awoken)
				{
					Engine.Call(behaviour, "OnDestroy");
				}
			}
			if (transform.parent != null)
			{
				transform.parent.children.Remove(transform);
			}
			else
			{
				roots.Remove(this);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				else
				{
					GameObject.roots.Remove(gameObject);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				else
				{
					GameObject.roots.Add(gameObject);
				}
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;

		/// <summary>
		/// Runs the coroutine at once up to its first yield; the frame loop resumes it.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(new Engine.Routine { owner = this, body = routine });
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The frame loop that Unity runs, offered to the host.
	/// </summary>
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resumeAt;
		}

		static readonly List<Routine> routines = new List<Routine>();
		internal static string pendingScene;

		/// <summary>
		/// The scene last loaded.
		/// </summary>
		public static string SceneName { get; private set; }

		/// <summary>
		/// One frame: the clock moves on, Update runs on each active MonoBehaviour, each coroutine
		/// whose wait has passed resumes, and a scene asked for in the frame is loaded.
		/// </summary>
		public static void Step(float seconds)
		{
			Time.realtimeSinceStartup += seconds;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject root in GameObject.roots.ToArray())
			{
				CollectActive(root, behaviours);
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.destroyed)
				{
					Call(behaviour, "Update");
				}
			}
			foreach (Routine routine in routines.ToArray())
			{
				if (!routine.owner.destroyed && routine.resumeAt <= Time.realtimeSinceStartup)
				{
					routines.Remove(routine);
					Resume(routine);
				}
			}
			routines.RemoveAll(routine => routine.owner.destroyed);
			if (pendingScene != null)
			{
				SceneName = pendingScene;
				pendingScene = null;
				foreach (GameObject root in GameObject.roots.ToArray())
				{
					if (!root.kept)
					{
						root.Kill();
					}
				}
			}
		}

		internal static void Resume(Routine routine)
		{
			if (routine.body.MoveNext())
			{
				WaitForSeconds wait = routine.body.Current as WaitForSeconds;
				routine.resumeAt = Time.realtimeSinceStartup + (wait == null ? 0 : wait.seconds);
				routines.Add(routine);
			}
		}

		static void CollectActive(GameObject gameObject, List<MonoBehaviour> behaviours)
		{
			if (!gameObject.activeSelf)
			{
				return;
			}
			behaviours.AddRange(gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken));
			foreach (Transform child in gameObject.transform.children.ToArray())
			{
				CollectActive(child.gameObject, behaviours);
			}
		}

		/// <summary>
		/// Calls a method without parameters, private or inherited, if the object has one.
		/// </summary>
		internal static bool Call(object target, string methodName)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
				if (method != null)
				{
					method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
					return true;
				}
			}
			return false;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Seconds since startup on the frame loop's clock; it keeps counting across scene loads.
		/// </summary>
		public static float realtimeSinceStartup { get; internal set; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color(1, 0, 0, 1); } }

		public static Color black { get { return new Color(0, 0, 0, 1); } }

		public override string ToString()
		{
			return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		public static int Min(int a, int b)
		{
			return Math.Min(a, b);
		}

		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenuAttribute : Attribute
	{
		public ContextMenuAttribute(string itemName)
		{
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	/// <summary>
	/// Kept as key and value lines in a file in the working folder, so a second start finds them.
	/// </summary>
	public static class PlayerPrefs
	{
		const string FILE = "playerprefs.txt";

		static Dictionary<string, string> Read()
		{
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(FILE))
			{
				foreach (string line in File.ReadAllLines(FILE))
				{
					int tab = line.IndexOf('\t');
					prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			}
			return prefs;
		}

		static void Write(Dictionary<string, string> prefs)
		{
			File.WriteAllLines(FILE, prefs.Select(pref => pref.Key + "\t" + pref.Value));
		}

		public static bool HasKey(string key)
		{
			return Read().ContainsKey(key);
		}

		public static string GetString(string key)
		{
			string value;
			return Read().TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			Write(prefs);
		}

		public static void DeleteKey(string key)
		{
			Dictionary<string, string> prefs = Read();
			prefs.Remove(key);
			Write(prefs);
		}
	}

	public static class Application
	{
		public static void OpenURL(string url)
		{
			Console.WriteLine("Open URL: " + url);
		}
	}

	/// <summary>
	/// A blank placeholder: there is no sound here.
	/// </summary>
	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("Sound: " + clip.name);
		}
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object, new()
		{
			T asset = new T();
			asset.name = path;
			return asset;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// As in Unity, the load completes at the end of the frame: every root object not kept by
		/// DontDestroyOnLoad is destroyed and the scene's name is recorded.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			Engine.pendingScene = sceneName;
		}
	}
}
