// Stand-in for the Unity engine's player loop (UnityEngine): scenes registered by the host, frames of a
// fixed 0.02 s, messages to the scripts, coroutines, input state, delayed destroys and level loads.
// Also the small static services the scripts call: Time, Input, Screen, Random, Application, Debug, Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine { public MonoBehaviour owner; public IEnumerator it; public int frame; public float wake; }

		internal static List<GameObject> objects = new List<GameObject>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<Component> started = new HashSet<Component>();
		static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		static string pending;

		// Input the host sets before a frame: the mouse in screen pixels (origin bottom-left),
		// held buttons 0 and 1, held keys by name ("i", "escape", "space", ...).
		public static Vector3 mouse;
		public static bool[] buttons = new bool[2];
		public static HashSet<string> keys = new HashSet<string>();
		internal static bool[] lastButtons = new bool[2];
		internal static HashSet<string> lastKeys = new HashSet<string>();
		public static bool quit;

		public static void Register(string scene, Action build) { scenes[scene] = build; }

		public static void Prefab(GameObject go) { go.asset = true; }

		public static IEnumerable<GameObject> Live() { return objects.Where(g => g.live).ToList(); }

		public static void Load(string scene)
		{
			foreach (GameObject g in objects) Object.DestroyImmediate(g);
			objects.Clear(); destroys.Clear(); routines.Clear(); started.Clear();
			Physics.Reset();
			Application.loadedLevelName = scene;
			Debug.Log("level " + scene);
			scenes[scene]();
		}

		internal static List<T> Components<T>() { return Live().SelectMany(g => g.components).OfType<T>().ToList(); }

		static IEnumerable<MonoBehaviour> Behaviours() { return Components<MonoBehaviour>().Where(b => b.enabled).ToList(); }

		public static void Step()
		{
			Time.frameCount++;
			Time.time = (float)(Time.frameCount * 0.02);
			foreach (MonoBehaviour b in Behaviours())
				if (started.Add(b))
				{
					IEnumerator start = Call(b, "Start", null, false) as IEnumerator;
					if (start != null) StartCoroutine(b, start);
					Call(b, "Main");
				}
			foreach (MonoBehaviour b in Behaviours()) Call(b, "FixedUpdate");
			Physics.Step();
			Physics.Pick();
			foreach (MonoBehaviour b in Behaviours()) Call(b, "Update");
			routines.RemoveAll(r => !r.owner);
			foreach (Routine r in routines.ToList())
				if (r.frame < Time.frameCount && Time.time >= r.wake - 1e-4f) Resume(r);
			GUI.record.Clear();
			foreach (MonoBehaviour b in Behaviours())
			{
				GUI.matrix = Matrix4x4.identity;
				GUI.skin = null;
				Call(b, "OnGUI");
			}
			foreach (var d in destroys.ToList())
				if (d.Value <= Time.time + 1e-4f) { destroys.Remove(d); Object.DestroyImmediate(d.Key); }
			objects.RemoveAll(g => g.destroyed);
			lastButtons = (bool[])buttons.Clone();
			lastKeys = new HashSet<string>(keys);
			if (pending != null) { string level = pending; pending = null; Load(level); }
		}

		internal static void Destroy(Object obj, float time) { destroys.Add(new KeyValuePair<Object, float>(obj, time)); }
		internal static void LoadLevel(string name) { pending = name; }

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator it)
		{
			Routine r = new Routine { owner = owner, it = it };
			routines.Add(r);
			Resume(r);
		}

		static void Resume(Routine r)
		{
			if (!Run(() => r.it.MoveNext())) { routines.Remove(r); return; }
			WaitForSeconds w = r.it.Current as WaitForSeconds;
			r.frame = Time.frameCount;
			r.wake = Time.time + (w == null ? 0 : w.seconds);
		}

		// Calls a script's method by name, public or not: with the argument where it takes one,
		// without where it takes none. Returns whether the method exists (or its result).
		internal static bool Call(Component c, string name, object arg = null) { return Call(c, name, arg, true) != null; }

		static object Call(Component c, string name, object arg, bool found)
		{
			string key = c.GetType().FullName + "." + name;
			MethodInfo[] ms;
			if (!methods.TryGetValue(key, out ms))
				methods[key] = ms = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderByDescending(m => m.GetParameters().Length).ToArray();
			MethodInfo method = ms.FirstOrDefault(m => m.GetParameters().Length == 0 || arg != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg));
			if (method == null) return null;
			object result = null;
			Run(() => { result = method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg }); return true; });
			return found ? true : result;
		}

		// A script's exception is printed, as the engine logs it, and the frame goes on.
		static bool Run(Func<bool> f)
		{
			try { return f(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Debug.Log(e.GetType().Name + ": " + e.Message);
				return false;
			}
		}
	}

	public static class Time
	{
		public static float time;
		public static int frameCount;
		/// <summary>
		/// Always 0.02 here, unlike Unity, where deltaTime is the measured duration of the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static Vector3 mousePosition { get { return Engine.mouse; } }
		public static bool GetMouseButton(int button) { return Engine.buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return Engine.buttons[button] && !Engine.lastButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return !Engine.buttons[button] && Engine.lastButtons[button]; }
		public static bool GetKey(string name) { return Engine.keys.Contains(name); }
		public static bool GetKeyUp(KeyCode key) { string name = key.ToString().ToLower(); return !Engine.keys.Contains(name) && Engine.lastKeys.Contains(name); }
		/// <summary>
		/// Only Jump is mapped here, to the space key; in Unity, buttons come from the Input
		/// Manager's configured axes, and any other name gives false in this stub.
		/// </summary>
		public static bool GetButton(string name) { return name == "Jump" && GetKey("space"); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960 by 720 here, whereas Unity reports the current window or display size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 720; } }
		public static bool fullScreen;
		public static bool showCursor = true;
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int seed { set { rng = new System.Random(value); } }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static float value { get { return (float)rng.NextDouble(); } }
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void Quit() { Debug.Log("quit"); Engine.quit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Both draw methods are empty here, while Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}
}
