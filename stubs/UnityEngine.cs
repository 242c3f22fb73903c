// Stand-in for the Unity engine, which does not run here: only the part of its API that the game's
// scripts, the example and the tests call, and Engine, the player loop that Unity runs. Nothing
// is drawn or heard; positions follow the parent, rotations do not.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		/// <summary>
		/// This is only a null test; in Unity a destroyed object also tests false.
		/// </summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !ReferenceEquals(a, b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// This only sets the flag, while Unity calls OnEnable or OnDisable at once; here a
		/// behaviour gets Awake and OnEnable only on the first frame it is live, and never again.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public bool CompareTag(string t) { return tag == t; }

		/// <summary>
		/// Unity calls Awake and OnEnable at once when the object is active; here they wait for the
		/// next Engine.Frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public bool CompareTag(string t) { return gameObject.CompareTag(t); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string method, float delay) { InvokeRepeating(method, delay, 0); }
		public void InvokeRepeating(string method, float delay, float rate) { Engine.Later(delay, () => Engine.Send(this, method), rate, this, method); }
		public bool IsInvoking(string method) { return Engine.Invoking(this, method); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }

		public Vector3 position
		{
			get { return parent ? parent.position + localPosition : localPosition; }
			set { localPosition = parent ? value - parent.position : value; }
		}

		// As in Unity, a new parent keeps the world position.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				var p = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
			}
		}

		/// <summary>
		/// Matches only a direct child's name, whereas Unity's Find also takes a path separated by
		/// slashes.
		/// </summary>
		public Transform Find(string childName) { return children.FirstOrDefault(c => c.gameObject.name == childName); }
	}

	public class Collider : Component { public bool enabled = true; }
	public class MeshCollider : Collider { }
	public class Rigidbody : Component { public Vector3 velocity; }

	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public static Camera main
		{
			get { return Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera")).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
		}
	}

	public struct LayerMask
	{
		int value;
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static implicit operator int(LayerMask m) { return m.value; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public void Play() { }
		public void PlayOneShot(AudioClip c, float volume) { }
	}

	public static class AudioListener { public static float volume = 1; }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
	}

	public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

	public static class Time
	{
		public static float timeScale = 1, deltaTime, time;
	}

	public enum KeyCode { Escape, LeftArrow, RightArrow }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static Vector3 acceleration;
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
	}

	/// <summary>Ints kept in a file on Save: the path in PLAYERPREFS_FILE, else playerprefs.txt here.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

		internal static void Load()
		{
			ints.Clear();
			if (File.Exists(path))
				foreach (var line in File.ReadAllLines(path))
					ints[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
		}

		public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		/// <summary>
		/// Unity also writes prefs when the application quits; here only Save writes the file.
		/// </summary>
		public static void Save() { File.WriteAllLines(path, ints.Select(p => p.Key + "=" + p.Value)); }
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		/// <summary>
		/// Only logs the address, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit: the game closes"); Engine.quitting = true; }
		public static void LoadLevel(int index) { Engine.Load(Engine.scenes[index].name); }
		/// <summary>
		/// Runs the same deferred load as LoadLevel and returns nothing, unlike Unity's
		/// LoadLevelAsync, which returns an AsyncOperation.
		/// </summary>
		public static void LoadLevelAsync(int index) { LoadLevel(index); }
	}

	/// <summary>
	/// The player loop: scenes in build order, frames of 1/60 s, loads at the end of a frame.
	/// </summary>
	public static class Engine
	{
		public const float step = 1 / 60f;
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static (string name, Action build)[] scenes;
		public static int loadedLevel;
		public static bool quitting;
		static string pending;
		static readonly HashSet<MonoBehaviour> awake = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		class Timer { public float at, rate; public Action call; public MonoBehaviour owner; public string method; }

		/// <summary>Starts the player: reads the saved prefs and loads the first scene.</summary>
		public static void Start(params (string name, Action build)[] buildOrder)
		{
			scenes = buildOrder;
			quitting = false;
			Time.timeScale = 1;
			Input.acceleration = Vector3.zero;
			PlayerPrefs.Load();
			pending = scenes[0].name;
			Switch();
		}

		public static void Load(string scene) { pending = scene; }

		public static void Later(float delay, Action call, float rate = 0, MonoBehaviour owner = null, string method = null)
		{
			timers.Add(new Timer { at = Time.time + delay, rate = rate, call = call, owner = owner, method = method });
		}

		public static bool Invoking(MonoBehaviour owner, string method)
		{
			return timers.Exists(t => t.owner == owner && t.method == method);
		}

		/// <summary>Calls a message method by name, whatever its access, with or without its argument.</summary>
		public static void Send(Component c, string method, params object[] args)
		{
			var key = (c.GetType(), method);
			if (!methods.TryGetValue(key, out var m))
				methods[key] = m = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try { m?.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
		}

		/// <summary>Physics' part: another collider enters or leaves the object's trigger.</summary>
		public static void Contact(GameObject entered, Collider other, string message)
		{
			foreach (var b in entered.GetComponents<MonoBehaviour>())
				Send(b, message, other);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
		}

		public static void Frame()
		{
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			// Objects that a Start shows are woken and started in the same frame.
			for (bool more = true; more; )
			{
				more = false;
				foreach (var b in Live())
					if (awake.Add(b))
					{
						Send(b, "Awake");
						if (b.enabled) Send(b, "OnEnable");
					}
				foreach (var b in Live())
					if (b.enabled && started.Add(b))
					{
						Send(b, "Start");
						more = true;
					}
			}
			foreach (var message in new[] { "Update", "LateUpdate" })
				foreach (var b in Live())
					if (b.enabled && started.Contains(b) && b.gameObject.activeInHierarchy) Send(b, message);
			foreach (var t in timers.Where(t => t.at <= Time.time).ToList())
			{
				if (t.rate > 0) t.at += t.rate; else timers.Remove(t);
				t.call();
			}
			if (pending != null) Switch();
		}

		public static void Wait(float seconds)
		{
			for (int i = (int)Math.Round(seconds / step); i > 0 && !quitting; i--)
				Frame();
		}

		/// <summary>A key that is down in one frame and up in the next.</summary>
		public static void Key(KeyCode k)
		{
			Input.down.Add(k);
			Frame();
			Input.down.Clear();
			Input.up.Add(k);
			Frame();
			Input.up.Clear();
		}

		/// <summary>
		/// Only OnDisable is sent to the old scene's behaviours; Unity also sends OnDestroy.
		/// </summary>
		static void Switch()
		{
			foreach (var b in Live())
				if (b.enabled && awake.Contains(b)) Send(b, "OnDisable");
			objects.Clear();
			awake.Clear();
			started.Clear();
			timers.Clear();
			loadedLevel = Array.FindIndex(scenes, s => s.name == pending);
			pending = null;
			scenes[loadedLevel].build();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { public static void LoadScene(string name) { Engine.Load(name); } }
}

namespace UnityEngine.UI
{
	public class Slider : Behaviour { public float value; }
	public class Text : Behaviour { public string text; }
}
