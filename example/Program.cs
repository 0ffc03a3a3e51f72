// The start: a console host that does the engine player's part. It loads a scene (default Menu), then
// reads commands from standard input, one a line: frames N, mouse X Y, press B, release B, click B,
// key NAME, show, quit.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Engine.Load(args.Length > 0 ? args[0] : "Menu");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			try { Command(w); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("usage: frames N | mouse X Y | press B | release B | click B | key NAME | show | quit"); }
		}
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.quit; i++) Engine.Step();
	}

	public static void Command(string[] w)
	{
		switch (w[0])
		{
			case "frames": Frames(int.Parse(w[1])); break;
			case "mouse": Engine.mouse = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0); break;
			case "press": Engine.buttons[int.Parse(w[1])] = true; break;
			case "release": Engine.buttons[int.Parse(w[1])] = false; break;
			case "click": Engine.buttons[int.Parse(w[1])] = true; Frames(1); Engine.buttons[int.Parse(w[1])] = false; Frames(1); break;
			case "key": Engine.keys.Add(w[1]); Frames(1); Engine.keys.Remove(w[1]); break;
			case "show": Show(); break;
			default: throw new FormatException();
		}
	}

	// The last frame's GUI record, then each object with a renderer or collider: its world position,
	// its point on the screen of the camera that shows it, and the clip its animation plays.
	static void Show()
	{
		foreach (GUICall call in GUI.record) Console.WriteLine("gui " + call);
		Camera[] cams = Engine.Live().Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).OrderByDescending(c => c.depth).ToArray();
		foreach (GameObject g in Engine.Live())
		{
			if (g.GetComponent<Renderer>() == null && g.GetComponent<Collider>() == null) continue;
			Vector3 p = g.transform.position;
			Camera cam = cams.FirstOrDefault(c => c.pixelRect.Contains(c.WorldToScreenPoint(p)));
			Animation anim = g.GetComponentInChildren<Animation>();
			Console.WriteLine("object " + g.name + " " + p + " screen " + (cam == null ? "-" : ((Vector2)cam.WorldToScreenPoint(p)).ToString())
				+ (anim == null ? "" : " clip " + anim.playing));
		}
		Console.WriteLine("fullScreen " + Screen.fullScreen);
	}
}
