// Stand-in for the Unity engine: only what the shop's scripts and its host call. It keeps the
// objects, their hierarchy and components, sends the scripts' messages as the engine does (Awake,
// OnEnable, Start, Update, OnDisable), runs coroutines and loads scenes, a frame per
// Engine.Frame call. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.SceneManagement;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static void DontDestroyOnLoad(Object target)
		{
			((target as GameObject) ?? ((Component)target).gameObject).kept = true;
		}
	}

	public class GameObject : Object
	{
		internal bool kept;
		bool active = true;
		readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here; in Unity only UI objects have one, others a
			// plain Transform.
			transform = AddComponent<RectTransform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
			{
				Changed();
			}
		}

		// Tells every behaviour at and below this object that it may have come or gone.
		void Changed()
		{
			foreach (Behaviour behaviour in components.OfType<Behaviour>().ToArray())
			{
				behaviour.Changed();
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					child.gameObject.Changed();
				}
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			(component as Behaviour)?.Changed();
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// This object's components and those of the active objects below it, in hierarchy order.
		public T[] GetComponentsInChildren<T>()
		{
			IEnumerable<T> found = components.OfType<T>();
			foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf))
			{
				found = found.Concat(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		internal IEnumerable<MonoBehaviour> Scripts()
		{
			return components.OfType<MonoBehaviour>();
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

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		public Transform root
		{
			get { return parent == null ? this : parent.root; }
		}

		/// <summary>
		/// Unlike Unity, reparenting sends no OnEnable or OnDisable even when it changes whether
		/// the object is active in the hierarchy.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}

		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string part in path.Split('/'))
			{
				found = found?.children.FirstOrDefault(c => c.name == part);
			}
			return found;
		}
	}

	public class RectTransform : Transform
	{
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; Changed(); }
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && gameObject.activeInHierarchy; }
		}

		internal virtual void Changed()
		{
		}
	}

	public class MonoBehaviour : Behaviour
	{
		bool awoken, live;
		internal bool started;

		internal override void Changed()
		{
			if (!awoken && gameObject.activeInHierarchy)
			{
				awoken = true;
				Engine.Send(this, "Awake");
			}
			if (live != isActiveAndEnabled)
			{
				live = !live;
				Engine.Send(this, live ? "OnEnable" : "OnDisable");
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;

		// Runs to the next yield; the coroutine ends with its object.
		internal void Step()
		{
			bool goesOn = false;
			// Unity refuses with an error to start a coroutine on an inactive object; here it just
			// ends.
			if (owner.gameObject.activeInHierarchy)
			{
				Engine.Run(() => goesOn = routine.MoveNext());
			}
			if (!goesOn)
			{
				Engine.coroutines.Remove(this);
				return;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			// Any yield but WaitForSeconds resumes next frame here; in Unity WaitForEndOfFrame
			// resumes in the same frame and a yielded coroutine is waited for.
			resumeAt = wait == null ? 0 : Time.time + wait.seconds;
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

	public class WaitForEndOfFrame
	{
	}

	/// <summary>
	/// The host's side of the engine: it runs the frames.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static bool pending
		{
			get { return coroutines.Count > 0 || SceneManager.next != null; }
		}

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			if (SceneManager.next != null)
			{
				Unload(false);
				SceneManager.Loaded();
			}
			MonoBehaviour[] scripts = objects.SelectMany(o => o.Scripts()).ToArray();
			foreach (MonoBehaviour script in scripts.Where(s => s.isActiveAndEnabled && !s.started))
			{
				script.started = true;
				Send(script, "Start");
			}
			foreach (MonoBehaviour script in scripts.Where(s => s.isActiveAndEnabled))
			{
				Send(script, "Update");
			}
			foreach (Coroutine coroutine in coroutines.Where(c => Time.time >= c.resumeAt).ToArray())
			{
				coroutine.Step();
			}
		}

		// Deactivates and drops the objects that DontDestroyOnLoad does not keep, or all of them.
		internal static void Unload(bool all)
		{
			// Unloaded objects get OnDisable but no OnDestroy, which Unity sends when a load
			// destroys them.
			foreach (GameObject root in objects.Where(o => o.transform.parent == null && (all || !o.kept)).ToArray())
			{
				root.SetActive(false);
			}
			objects.RemoveAll(o => all || !o.transform.root.gameObject.kept);
		}

		internal static void Send(MonoBehaviour target, string message)
		{
			(Type, string) key = (target.GetType(), message);
			if (!messages.TryGetValue(key, out MethodInfo method))
			{
				method = messages[key] = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			}
			if (method != null)
			{
				Run(() => method.Invoke(target, null));
			}
		}

		// An exception in a script is logged and the frame goes on, as in the engine.
		public static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException : e);
			}
		}
	}

	public class Sprite : Object
	{
	}

	public class ScriptableObject : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public struct Vector3
	{
		public float x, y, z;

		public static readonly Vector3 zero = new Vector3();

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Vector4 operator +(Vector4 a, Vector4 b)
		{
			return new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
		}

		public static implicit operator Vector3(Vector4 v)
		{
			return new Vector3(v.x, v.y, v.z);
		}

		/// <summary>
		/// Explicit here; Unity's conversion from Vector3 to Vector4 is implicit.
		/// </summary>
		public static explicit operator Vector4(Vector3 v)
		{
			return new Vector4(v.x, v.y, v.z, 0);
		}
	}

	public static class Mathf
	{
		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}
	}

	public static class Time
	{
		/// <summary>
		/// A fixed, writable 0.02 seconds a frame; Unity's deltaTime and time are measured and
		/// read-only.
		/// </summary>
		public static float deltaTime = 0.02f;
		public static float time;
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; } =
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FootballShop");
	}

	/// <summary>
	/// Kept in memory for the run.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			return ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}
	}

	/// <summary>
	/// Assets are files under Resources beside the program: a TextAsset is the file's text, any
	/// other asset the file's JSON.
	/// </summary>
	public static class Resources
	{
		static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object, new()
		{
			// A missing file gives null, as in Unity, but a missing folder throws here.
			string file = Directory.GetFiles(Path.Combine(folder, Path.GetDirectoryName(path)), Path.GetFileName(path) + ".*").FirstOrDefault();
			return file == null ? null : Read<T>(file);
		}

		public static T[] LoadAll<T>(string path) where T : Object, new()
		{
			// Ordinal name order here, where Unity promises none; a missing folder throws here,
			// where Unity returns an empty array.
			return Directory.GetFiles(Path.Combine(folder, path)).Order(StringComparer.Ordinal).Select(Read<T>).ToArray();
		}

		static T Read<T>(string file) where T : Object, new()
		{
			string text = File.ReadAllText(file);
			T asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = text } as T : JsonUtility.FromJson<T>(text);
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}

		public static string ToJson(object obj)
		{
			// Any value serializes here, public properties included; Unity's JsonUtility writes
			// only serializable fields and gives {} for a bare int or bool.
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpaceAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TextAreaAttribute : Attribute
	{
		public TextAreaAttribute(int minLines, int maxLines)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public enum LoadSceneMode
	{
		Single
	}

	/// <summary>
	/// A scene loads at the next frame; sceneLoaded tells the host, which builds it.
	/// </summary>
	public static class SceneManager
	{
		static Scene active;
		internal static string next;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene()
		{
			return active;
		}

		public static void LoadScene(string sceneName)
		{
			next = sceneName;
		}

		internal static void Loaded()
		{
			active.name = next;
			next = null;
			// In Unity the scene's objects exist and have awoken before sceneLoaded; here a
			// handler makes them.
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
	}
}
