// Stand-in for Unity's player loop and its static services (Time, Debug, Application, Input, PlayerPrefs,
// SceneManager). Not Unity: the host calls Engine.Frame once a frame; callbacks are found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Object> destroyQueue = new List<Object> ();
		internal static HashSet<GameObject> kept = new HashSet<GameObject> ();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo> ();
		static bool loading;
		static int frame;
		internal static int? pendingScene;

		/// <summary>The builders the host registers, one a scene index, run by SceneManager.LoadScene.</summary>
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action> ();
		public static int scene = -1;
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;

		/// <summary>Every object goes (but those kept on load), then the builder of scene i runs.</summary>
		public static void LoadScene (int i)
		{
			foreach (var g in objects.Where (g => !kept.Contains (g.transform.root.gameObject)).ToList ())
				Remove (g);
			touching.Clear ();
			scene = i;
			Build (scenes [i]);
		}

		/// <summary>Runs a builder as a scene load would: Awake comes once every object is made.</summary>
		public static void Build (Action builder)
		{
			loading = true;
			try
			{
				builder ();
			}
			finally
			{
				loading = false;
			}
			foreach (var g in objects.ToList ())
				Awaken (g);
		}

		public static GameObject Find (string name) => objects.FirstOrDefault (g => g.name == name && !g.destroyed);

		/// <summary>The components of type T on active objects.</summary>
		public static List<T> Live<T> () => objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToList ();

		/// <summary>
		/// Each call runs FixedUpdate exactly once, whatever the seconds, and sends only
		/// OnTriggerEnter, found by bounds overlap; Unity runs FixedUpdate on its fixed step, which
		/// can be several times or none in a frame, and also sends OnTriggerStay and OnTriggerExit.
		/// OnEnable, OnDisable and OnDestroy are never called here, unlike Unity.
		/// </summary>
		public static void Frame (float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var b in Live<MonoBehaviour> ().Where (b => b.enabled && !b.started))
			{
				b.started = true;
				Call (b, "Start");
			}
			if (Time.timeScale > 0)
			{
				foreach (var b in Live<MonoBehaviour> ().Where (b => b.enabled))
					Call (b, "FixedUpdate");
				Triggers ();
				Resume (r => r.wait is WaitForFixedUpdate);
			}
			foreach (var b in Live<Behaviour> ().Where (b => b.enabled))
				b.Tick ();
			Resume (r => r.wait == null ? r.frame < frame : r.wait is WaitForSeconds && Time.time >= r.until);
			foreach (var b in Live<MonoBehaviour> ().Where (b => b.enabled))
				Call (b, "LateUpdate");
			Resume (r => r.wait is WaitForEndOfFrame);
			foreach (var o in destroyQueue.ToList ())
				if (o is GameObject g)
					Remove (g);
				else if (o is Component c)
				{
					c.destroyed = true;
					c.gameObject.components.Remove (c);
				}
			destroyQueue.Clear ();
			Input.keysUp.Clear ();
			if (pendingScene is int next)
			{
				pendingScene = null;
				LoadScene (next);
			}
		}

		static void Remove (GameObject g)
		{
			foreach (var t in g.transform.GetComponentsInChildren<Transform> (true))
			{
				t.gameObject.destroyed = true;
				t.gameObject.components.ForEach (c => c.destroyed = true);
				objects.Remove (t.gameObject);
			}
			g.transform.parent?.children.Remove (g.transform);
		}

		static void Triggers ()
		{
			var boxes = Live<Collider> ();
			foreach (var t in boxes.Where (b => b.isTrigger))
				foreach (var o in boxes.Where (b => b.gameObject != t.gameObject))
					if (!t.bounds.Intersects (o.bounds))
						touching.Remove ((t, o));
					else if (touching.Add ((t, o)))
						t.gameObject.SendMessage ("OnTriggerEnter", o);
		}

		internal static void Awaken (GameObject g)
		{
			if (loading || !g.activeInHierarchy)
				return;
			foreach (var c in g.transform.GetComponentsInChildren<Component> (false).Where (c => !c.awoken))
			{
				c.awoken = true;
				Call (c, "Awake");
			}
		}

		internal static IEnumerable<FieldInfo> Fields (Type type)
		{
			for (; type != null; type = type.BaseType)
				foreach (var f in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		internal static MethodInfo Find (Type type, string name, int args)
		{
			if (!methods.TryGetValue ((type, name, args), out var m))
			{
				for (var t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length == args);
				methods [(type, name, args)] = m;
			}
			return m;
		}

		/// <summary>Calls a message method by name, if the component has one; a throw is logged, as in Unity.</summary>
		internal static void Call (Component c, string name, object value = null)
		{
			var m = Find (c.GetType (), name, value == null ? 0 : 1);
			try
			{
				m?.Invoke (c, value == null ? null : new [] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException (e.InnerException);
			}
		}

		internal static void Step (Coroutine r)
		{
			try
			{
				if (!r.body.MoveNext ())
				{
					r.owner.routines.Remove (r);
					return;
				}
			}
			catch (Exception e)
			{
				r.owner.routines.Remove (r);
				Debug.LogException (e);
				return;
			}
			r.wait = r.body.Current;
			r.frame = frame;
			if (r.wait is WaitForSeconds w)
				r.until = Time.time + w.seconds;
		}

		static void Resume (Func<Coroutine, bool> ready)
		{
			foreach (var b in Live<MonoBehaviour> ())
				foreach (var r in b.routines.ToList ())
					if (b.routines.Contains (r) && ready (r))
						Step (r);
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1f;
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);

		public static void LogException (Exception exception) => Console.WriteLine ("Exception: " + exception);

		/// <summary>
		/// Draws nothing in this stub; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end, Color color)
		{
		}
	}

	public static class Application
	{
		/// <summary>
		/// Only sets a flag here; Unity closes the player.
		/// </summary>
		public static void Quit () => Engine.quit = true;

		/// <summary>
		/// Only prints the URL in this stub; Unity opens it.
		/// </summary>
		public static void OpenURL (string url) => Console.WriteLine ("OpenURL: " + url);
	}

	public static class Screen
	{
		/// <summary>
		/// Setting this has no effect here; in Unity it controls when the screen dims.
		/// </summary>
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Handheld
	{
		/// <summary>
		/// Does nothing in this stub; Unity vibrates the device.
		/// </summary>
		public static void Vibrate ()
		{
		}
	}

	public static class Gizmos
	{
		public static Color color;

		/// <summary>
		/// Gizmos draw nothing in this stub, unlike in Unity's Scene view.
		/// </summary>
		public static void DrawSphere (Vector3 center, float radius)
		{
		}

		public static void DrawWireCube (Vector3 center, Vector3 size)
		{
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		/// <summary>Set by the host: the pointer, and the keys released this frame.</summary>
		public static Vector3 mousePosition;
		public static HashSet<KeyCode> keysUp = new HashSet<KeyCode> ();

		public static bool GetKeyUp (KeyCode key) => keysUp.Contains (key);
	}

	/// <summary>Kept in a file in the user's application-data folder, so a second launch sees the first.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string Path => System.IO.Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "night-survival-prefs.txt");

		static Dictionary<string, string> Values => values ??= File.Exists (Path)
			? File.ReadAllLines (Path).Select (l => l.Split ('\t')).ToDictionary (p => p [0], p => p [1])
			: new Dictionary<string, string> ();

		static void Set (string key, string value)
		{
			Values [key] = value;
			File.WriteAllLines (Path, Values.Select (p => p.Key + "\t" + p.Value));
		}

		public static bool HasKey (string key) => Values.ContainsKey (key);

		public static int GetInt (string key, int defaultValue) => HasKey (key) ? int.Parse (Values [key]) : defaultValue;

		public static float GetFloat (string key, float defaultValue) => HasKey (key) ? float.Parse (Values [key], System.Globalization.CultureInfo.InvariantCulture) : defaultValue;

		public static void SetInt (string key, int value) => Set (key, value.ToString ());

		public static void SetFloat (string key, float value) => Set (key, value.ToString (System.Globalization.CultureInfo.InvariantCulture));

		public static void DeleteAll ()
		{
			Values.Clear ();
			File.Delete (Path);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The load happens at the end of the frame.</summary>
		public static void LoadScene (int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
	}
}
