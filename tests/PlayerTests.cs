/*
 * Checks what the player sees and controls in Lorencia: cursor icons, the settings window, HUD
 * bars, the inventory and character windows, and walking, running, jumping and turning. Buttons
 * are pressed by reading the rect that GUI recorded for their text and clicking its centre. Mouse
 * y counts up from the bottom of a 720 pixel high screen, while GUI rects count down from the top.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	static void Press(string text)
	{
		Rect r = Play.Gui(text).rect;
		// GUI y runs down and mouse y up, so the centre is flipped against 720. For example, a
		// rect at y 100 with height 40 becomes mouse y 720-100-20 = 600.
		Play.Do("mouse " + (r.x + r.width / 2) + " " + (720 - r.y - r.height / 2), "click 0", "frames 1");
	}

	[Fact]
	public void CursorIconsAndSettingsWindowWithFullscreenMainMenuAndExit()
	{
		Play.Load("Lorencia");
		Play.Do("mouse 10 10", "frames 1");
		Assert.True(Play.Shown("icon_normal"));
		Play.Do("press 0", "frames 1");
		Assert.True(Play.Shown("icon_push"));
		Play.Do("release 0", "key escape");
		Assert.True(Play.Shown("Settings"));
		Press("Fullscreen mode");
		Assert.True(Screen.fullScreen);
		Assert.False(Play.Shown("Settings"));
		Play.Do("frames 10", "key escape", "frames 1");
		Assert.False(Screen.fullScreen);
		Press("Main menu");
		Assert.Equal("Menu", Application.loadedLevelName);
		Play.Load("Lorencia");
		Play.Do("key escape");
		Press("Exit");
		Assert.Contains("quit", Play.Printed);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void HudBarsDrainAndKeysOpenInventoryCharacterAndFullScreen()
	{
		Play.Load("Lorencia");
		Inventory hud = Play.Get<Inventory>("HUD");
		Play.Do("frames 1");
		Assert.True(Play.Shown("healthTx") && Play.Shown("manaTx"));
		RPG_player.health = 50;
		Play.Do("frames 30");
		Assert.Equal("50", GUI.record.First(c => c.kind == "Label").text);
		// At 50 health the top rows of the bar texture are cleared: row 20 is transparent and row
		// 10 stays opaque.
		Assert.Equal(0, hud.healthTx.GetPixel(0, 20).a);
		Assert.Equal(1, hud.healthTx.GetPixel(0, 10).a);
		Play.Do("key i");
		Assert.True(Play.Shown("Inventory"));
		// Opening panels narrows the main camera to 0.7 with the inventory and to 0.42 once the
		// character window is added, then back to 1.
		Assert.Equal(0.7f, Camera.main.rect.width);
		Play.Do(Play.Over(Play.Find("Bronze Armor")), "frames 2");
		Assert.True(Play.Shown("Bronze Armor - 1"));
		Play.Do("frames 15", "key c");
		Assert.True(Play.Shown("Characteristics"));
		Assert.True(Play.Shown("Damage 20 + 0"));
		Assert.Equal(0.42f, Camera.main.rect.width);
		Play.Do("frames 50");
		Assert.True(Play.Shown("FPS 50") || Play.Shown("FPS 51"));
		GUICall[] close = GUI.record.Where(c => c.kind == "Button").ToArray();
		// The second recorded button is clicked just inside its top-left corner, which closes the
		// character window.
		Play.Do("mouse " + (close[1].rect.x + 5) + " " + (720 - close[1].rect.y - 5), "click 0", "frames 1");
		Assert.False(Play.Shown("Characteristics"));
		// Empty text hits the first GUI call recorded without text, which here closes the
		// inventory.
		Press("");
		Assert.False(Play.Shown("Inventory"));
		Assert.Equal(1, Camera.main.rect.width);
		Play.Do("frames 15", "key f");
		Assert.True(Screen.fullScreen);
	}

	[Fact]
	public void ClickWalksThenRunsAndStopsSpaceJumpsIdleTurnsAndFallingBringsBack()
	{
		Play.Load("Lorencia");
		GameObject player = Play.Find("Player");
		Animation hero = player.GetComponentInChildren<Animation>();
		Play.Do("mouse 480 30", "click 0", "frames 10");
		Assert.Equal(new Vector3(254, 5, 199), player.transform.position);
		Play.Do("mouse 480 80", "press 0", "frames 10");
		Assert.Equal("go", hero.playing);
		Assert.Contains("sound walkSoil", Play.Printed);
		Play.Do("frames 150");
		Assert.Equal("run", hero.playing);
		Play.Do("release 0", "frames 100");
		Assert.Equal("stay", hero.playing);
		float z = player.transform.position.z;
		Play.Do("frames 10");
		Assert.Equal(z, player.transform.position.z);
		Play.Do("key space");
		Assert.True(player.transform.position.y > 5.03f);
		Play.Do("frames 400", "mouse 900 360", "frames 2");
		// Heading is compared through the hero's up axis. Turning toward the right edge and then
		// the left edge gives nearly opposite vectors, with a dot product below -0.9.
		Vector3 right = rpgHero(player).rotation * Vector3.up;
		Play.Do("mouse 60 360", "frames 2");
		Vector3 left = rpgHero(player).rotation * Vector3.up;
		Assert.True(Vector3.Dot(right, left) < -0.9f);
		// A player placed below ground is lifted back above 5.9 within one frame.
		player.transform.position = new Vector3(254, -1, 190);
		Play.Do("frames 1");
		Assert.True(player.transform.position.y > 5.9f);
	}

	static Transform rpgHero(GameObject player) { return player.GetComponent<RPG_player>().Hero.transform; }
}
