/*
 * Runs the Menu, Loading, Select, All_items and Lorencia scenes through Play and checks their
 * scene-level scripts. It covers menu and loading delays, level switches, string lookups, ambient
 * sound, trigger zones, the NPC mover's route and the mannequin's equipment. Delays are measured
 * in frames, and level changes are read from Application.loadedLevelName.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuShowsLogoThenWindowAndItsButtonsLoadTheDemos()
	{
		Play.Load("Menu");
		// The logo is still hidden at 90 frames and shown by 110.
		Play.Do("frames 90");
		Assert.False(Play.Find("Logo").renderer.enabled);
		Play.Do("frames 20");
		Assert.True(Play.Find("Logo").renderer.enabled);
		Assert.Equal(512, Play.Gui("").rect.y, 0);
		Rect demo1 = Play.Gui("Demo 1 - Lorencia").rect;
		// The menu stays loaded 20 frames after the click, and the loading level follows by 60.
		// Demo 2 switches at once.
		Play.Do("mouse " + (demo1.x + 5) + " " + (720 - demo1.y - 5), "click 0", "frames 20");
		Assert.Equal("Menu", Application.loadedLevelName);
		Play.Do("frames 40");
		Assert.Equal("Loading_Lorencia", Application.loadedLevelName);

		Play.Load("Menu");
		Play.Do("frames 110");
		Rect demo2 = Play.Gui("Demo 2 - All things").rect;
		Play.Do("mouse " + (demo2.x + 5) + " " + (720 - demo2.y - 5), "click 0");
		Assert.Equal("Loading_All_items", Application.loadedLevelName);
	}
}

public class SceneTests
{
	[Fact]
	public void LoadingShowsItsTextAndLoadsItsLevelAfterTwoSecondsAndSelectAfterFive()
	{
		Play.Load("Loading_All_items");
		// The loading text shows by 90 frames and its level loads by 110. Select stays up through
		// 240 frames and switches to Lorencia by 260.
		Play.Do("frames 90");
		Assert.True(Play.Shown("Loading ..."));
		Play.Do("frames 20");
		Assert.Equal("All_items", Application.loadedLevelName);
		Play.Load("Select");
		Play.Do("frames 240");
		Assert.Equal("Select", Application.loadedLevelName);
		Play.Do("frames 20");
		Assert.Equal("Lorencia", Application.loadedLevelName);
	}

	[Fact]
	public void StringTableFillsTheTextsThatLngGives()
	{
		Play.Load("Loading_Lorencia");
		Play.Do("frames 1");
		// Lng.GetText reads entries that the string table filled, while index 499 is left null.
		Assert.Equal("Demo 2 - All things", Lng.GetText(16));
		Assert.Equal("Miss", Lng.GetText(500));
		Assert.Null(StringTable.arrGlobal[499]);
	}

	[Fact]
	public void SoundPlaysTheForestEveryTenSecondsAnimSlowSlowsClipsAndTestCounts()
	{
		Play.Load("Lorencia");
		Play.Do("frames 1");
		// Forest_snd plays on the first frame and plays once more only after 500 frames in all.
		Assert.Contains("sound Forest_snd", Play.Printed);
		Play.Do("frames 499");
		Assert.Single(Play.Printed.Split('\n'), l => l.Trim() == "sound Forest_snd");
		Play.Do("frames 2");
		Assert.Equal(2, Play.Printed.Split('\n').Count(l => l.Trim() == "sound Forest_snd"));
		// All NPC animation states run at speed 0.2.
		Assert.All(Play.Find("NPC").animation.Cast<AnimationState>(), s => Assert.Equal(0.2f, s.speed));
		Test test = Play.Get<Test>("HUD");
		Assert.Equal(10, test.j);
		Assert.Equal(1, test.jj);
	}

	[Fact]
	public void StorageOutlinesOnHoverWithTheGetCursorAndRestoresOnLeaving()
	{
		Play.Load("Lorencia");
		GameObject chest = Play.Find("Storage");
		// Hovering the chest swaps in the outline shader and the get cursor. Moving away restores
		// Diffuse and the normal cursor.
		Play.Do(Play.Over(chest), "frames 2");
		Assert.Equal("Toon/Basic Outline", chest.renderer.material.shader.name);
		Assert.True(Play.Shown("icon_get"));
		Play.Do("mouse 480 100", "frames 2");
		Assert.Equal("Diffuse", chest.renderer.material.shader.name);
		Assert.True(Play.Shown("icon_normal"));
	}

	[Fact]
	public void TriggerZonesSeeThePlayerComeAndGoAndTheGateLogsTheWalker()
	{
		Play.Load("Lorencia");
		Play.Do("frames 1");
		MonsterLook look = Play.Find("Spider 2").GetComponentInChildren<MonsterLook>();
		MonsterKick kick = Play.Find("Spider 2").GetComponentInChildren<MonsterKick>();
		Transform player = Play.Find("Player").transform;
		// This position is inside the spider's look zone but not its kick zone, while the start
		// position is outside both.
		player.position = new Vector3(246, 5, 192);
		Play.Do("frames 1");
		Assert.True(look.war);
		Assert.Equal("Player", look.enemy.name);
		Assert.False(kick.war);
		player.position = new Vector3(254, 5, 199);
		Play.Do("frames 1");
		Assert.False(look.war);
		Assert.Null(look.enemy);
		// A dead player entering the zone doesn't start a fight.
		RPG_player.isDied = true;
		player.position = new Vector3(246, 5, 192);
		Play.Do("frames 1");
		Assert.False(look.war);
		Play.Do("frames 300");
		// Within 300 frames, the gate prints the walker's name, NPC, on its own line.
		Assert.Contains("NPC\n", Play.Printed.Replace("\r", ""));
	}

	[Fact]
	public void MoverWalksItsPointsAndStopsAfterTheLastAndMoveToPointGoesThroughTheSeeker()
	{
		Play.Load("Lorencia");
		Moveable mover = Play.Get<Moveable>("NPC");
		// After 1000 frames the NPC has stopped within 5 units of its last point.
		Play.Do("frames 1000");
		Assert.Equal("Stay", mover.command);
		Assert.True(Vector3.Distance(mover.transform.position, new Vector3(228, 5, 224)) < 5);
		Vector3 start = mover.transform.position;
		// MoveToPoint replaces the points with the current position followed by the target.
		mover.MoveToPoint(new Vector3(240, 5, 224));
		Assert.Equal(new[] { start, new Vector3(240, 5, 224) }, mover.points);
		Play.Do("frames 500");
		Assert.True(Vector3.Distance(mover.transform.position, new Vector3(240, 5, 224)) < 5);
		Assert.Equal(5, mover.transform.position.y, 1);
	}

	[Fact]
	public void EquipmentWearerPutsBootsAndArmorOnTheTargetsBonesAndTurnsIt()
	{
		Play.Load("All_items");
		Play.Do("frames 50");
		EquipmentWearer wearer = Play.Get<EquipmentWearer>("Mannequin");
		Transform[] bones = wearer.TargetObject.GetComponentInChildren<SkinnedMeshRenderer>().bones;
		// The target's four bones have one or two children each, and each first child sits exactly
		// on its bone.
		Assert.Equal(new[] { 1, 1, 2, 2 }, bones.Select(b => b.childCount));
		Assert.All(bones, b => Assert.Equal(b.position, b.Cast<Transform>().First().position));
		// The mannequin ends turned to 150 degrees about z.
		Assert.Equal(150, wearer.TargetObject.transform.eulerAngles.z, 0);
	}
}
