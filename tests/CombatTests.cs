/*
 * Loads the Lorencia scene through Play, fetches monsters by name, runs input and frame commands,
 * and then checks the state of monsters, the player and loot. The tests cover three cases: a
 * held-mouse fight that ends in death and loot, a monster that wakes, chases and shows a hover
 * label, and loot from Drop that appears late and bounces down.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
	[Fact]
	public void HoldingTheMouseOnAMonsterFightsItToDeathForExperience()
	{
		Play.Load("Lorencia");
		Monster spider = Play.Get<Monster>("Spider");
		// Play.Over yields a command that puts the mouse on the spider. Button 0 then stays held
		// through both waits until the release below.
		Play.Do("frames 2", Play.Over(spider.gameObject), "press 0", "frames 200");
		Assert.Equal(spider.gameObject, RPG_player.enemy);
		// Hits take 20 at a time, so any value under 100 that divides by 20 (80, 60, ...) shows
		// that only whole hits landed.
		Assert.True(spider.health < 100 && spider.health % 20 == 0);
		Assert.True(RPG_player.health < 100);
		Play.Do("frames 300");
		Assert.True(spider.isDied);
		Assert.Equal(100, RPG_player.exp);
		Assert.Null(RPG_player.enemy);
		Play.Do("release 0", "frames 250");
		// Object's == treats a destroyed object as equal to null, so this checks that the spider
		// was removed.
		Assert.True(spider == null);
		Assert.Contains(Engine.Live(), g => g.name.EndsWith("(Clone)") && g.GetComponent<Item>() != null);
	}

	[Fact]
	public void MonsterWakesNearThePlayerPatrolsChasesAttacksAndShowsItsNameOnHover()
	{
		Play.Load("Lorencia");
		Monster near = Play.Get<Monster>("Spider"), far = Play.Get<Monster>("Spider 2");
		Play.Do("frames 300");
		Assert.Equal(new Vector3(246, 5, 190), far.transform.position);
		Assert.NotEqual(new Vector3(260, 5, 199), near.transform.position);
		Play.Do(Play.Over(near.gameObject), "frames 2");
		Assert.True(Play.Shown("Spider") && Play.Shown("icon_attack"));
		Play.Do("mouse 10 600", "frames 2");
		Assert.False(Play.Shown("Spider"));
		Transform player = Play.Find("Player").transform;
		player.position = far.transform.position + new Vector3(4, 0, 0);
		Play.Do("frames 20");
		Assert.True(far.warL);
		Assert.True(Vector3.Distance(far.transform.position, new Vector3(246, 5, 190)) > 0.5f);
		Play.Do("frames 60");
		Assert.True(far.warK);
		Assert.Contains("sound attackSound", Play.Printed);
		// One spider hit takes 5 from the player's 100.
		Assert.Equal(95, RPG_player.health);
		Assert.Equal("-5", player.GetComponent<GUIText>().text);
		far.kick(20);
		Play.Do("frames 1");
		Assert.Equal("hit", far.animation.playing);
		Assert.Equal("-20", far.gtext.text);
		// Precision 1 compares to one decimal place, so the label's alpha must round to 1.0.
		Assert.Equal(1, far.gtext.material.color.a, 1);
	}

	[Fact]
	public void DropMakesLootOfTheTierOneSecondLaterAndItBouncesDown()
	{
		Play.Load("Lorencia");
		Play.Do("frames 1");
		Drop.item(3, new Vector3(250, 5, 200));
		Play.Do("frames 48");
		// There is nothing after 48 frames and exactly one Item clone 4 frames later, so the loot
		// appears late rather than at once.
		Assert.DoesNotContain(Engine.Live(), g => g.name.EndsWith("(Clone)") && g.GetComponent<Item>() != null);
		Play.Do("frames 4");
		GameObject loot = Engine.Live().Single(g => g.name.EndsWith("(Clone)") && g.GetComponent<Item>() != null);
		Assert.Contains(loot.name, new[] { "Health potion(Clone)", "Bronze Boots(Clone)", "Bronze Armor(Clone)", "Axe(Clone)" });
		Assert.Contains("sound dropItem", Play.Printed);
		Play.Do("frames 8");
		Assert.True(loot.transform.position.y > 6);
		Play.Do("frames 40");
		Assert.Equal(5, loot.transform.position.y);
	}
}
