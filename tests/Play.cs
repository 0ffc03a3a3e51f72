// Drives the host's scenes through the stand-in player loop, capturing what the scripts print.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>
	/// Replaced on every Load, so Printed holds only what was printed since the last scene load.
	/// </summary>
	static StringWriter output;
	public static string Printed { get { return output.ToString(); } }

	/// <summary>
	/// Resets static player, cursor, input and inventory state and fixes the random seed at 1
	/// before loading. This lets each test start the same way no matter which test ran before.
	/// </summary>
	public static void Load(string scene)
	{
		RPG_player.health = 100; RPG_player.isDied = false; RPG_player.enemy = null; RPG_player.item = null;
		RPG_player.exp = 0; RPG_player.animKickName = ""; RPG_player.isKicked = false; RPG_player.defense = 0;
		Inventory3D.currentItem = null; Cursor.getGlobal = Cursor.attackGlobal = false; Drop.drop = false; Screen.fullScreen = false;
		Engine.keys.Clear(); Engine.buttons[0] = Engine.buttons[1] = false; Engine.quit = false;
		UnityEngine.Random.seed = 1;
		Scenes.Register();
		Console.SetOut(output = new StringWriter());
		Engine.Load(scene);
	}

	public static void Do(params string[] commands)
	{
		// Each command is split on spaces into a verb and its arguments, such as mouse 10 20 or
		// frames 150.
		foreach (string c in commands) Program.Command(c.Split(' '));
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
	public static bool Shown(string text) { return GUI.record.Any(c => c.text == text); }
	public static GUICall Gui(string text) { return GUI.record.First(c => c.text == text); }

	// The mouse over a point, on the main camera or the one given.
	public static string Over(GameObject go, Camera cam = null) { return Over(go.transform.position, cam); }
	/// <summary>
	/// Projects the world point to screen pixels and formats them as a mouse command.
	/// </summary>
	public static string Over(Vector3 at, Camera cam = null) { Vector3 p = (cam ?? Camera.main).WorldToScreenPoint(at); return "mouse " + p.x + " " + p.y; }
}
