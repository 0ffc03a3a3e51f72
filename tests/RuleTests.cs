/*
 * Calls the inventory grid, fight, drop, mover and HUD bar rules directly instead of through
 * input. The grid is 8 by 8, and cell indexes run from 1 to 64 down each column, with 0 meaning
 * off the grid. Fight tests check damage after defense, healing limits, death, respawn and monster
 * loot. Mover tests drive FindPoint, setTargetCourse and FixedUpdate by hand. Most tests load
 * Lorencia and run one frame so the components exist; sset_dip works on a bare texture.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryGridTests
{
	/// <summary>
	/// Returns the Cell component at 1-based grid column x and row y.
	/// </summary>
	static Cell At(int x, int y) { return ((GameObject)Inventory3D.cells[Inventory3D.GridToIndex(x, y)]).GetComponent<Cell>(); }

	[Fact]
	public void GridIndexesRunDownEachColumnAndAreZeroOffTheGrid()
	{
		// Index = (x-1)*8 + y, so (1,8) is 8, (2,1) is 9 and (8,8) is 64. Row 9 or column 0 gives
		// 0.
		Assert.Equal(new[] { 1, 8, 9, 64, 0, 0 }, new[] { Inventory3D.GridToIndex(1, 1), Inventory3D.GridToIndex(1, 8), Inventory3D.GridToIndex(2, 1),
			Inventory3D.GridToIndex(8, 8), Inventory3D.GridToIndex(8, 9), Inventory3D.GridToIndex(0, 3) });
	}

	[Fact]
	public void CanAddFindsTheFirstFreePlaceThatFitsAndMarksItBusy()
	{
		Play.Load("Lorencia");
		Play.Do("frames 1");
		// busySet takes width, height, start index and state. Here it marks a 7-wide, 8-tall block
		// from cell 1, leaving only column 8 free.
		Inventory3D.busySet(7, 8, 1, true);
		Assert.False(Inventory3D.canAdd(new Vector2(2, 1)));
		// A 1 by 3 item goes to the top of column 8 (index 57) and fills rows 1 to 3, so row 4
		// stays free.
		Assert.True(Inventory3D.canAdd(new Vector2(1, 3)));
		Assert.Equal(Inventory3D.GridToIndex(8, 1), Inventory3D.addPos);
		Assert.False(At(8, 3).free);
		Assert.True(At(8, 4).free);
		// Five rows remain in column 8, so 1 by 6 fails and 1 by 5 fills them, after which not
		// even 1 by 1 fits.
		Assert.False(Inventory3D.canAdd(new Vector2(1, 6)));
		Assert.True(Inventory3D.canAdd(new Vector2(1, 5)));
		Assert.False(Inventory3D.canAdd(new Vector2(1, 1)));
	}

	[Fact]
	public void CanAddInPosNeedsTheWholeSizeFreeAndInsideTheGrid()
	{
		Play.Load("Lorencia");
		Play.Do("frames 1");
		Assert.False(Inventory3D.canAddInPos(new Vector2(1, 1), 0));
		// A 2 by 3 item at (7,6) spans columns 7-8 and rows 6-8, ending exactly at the edge. At
		// (7,7) it would need row 9.
		Assert.True(Inventory3D.canAddInPos(new Vector2(2, 3), Inventory3D.GridToIndex(7, 6)));
		Assert.False(Inventory3D.canAddInPos(new Vector2(2, 3), Inventory3D.GridToIndex(7, 7)));
		// At (8,1), a 2-wide item would need column 9.
		Assert.False(Inventory3D.canAddInPos(new Vector2(2, 1), Inventory3D.GridToIndex(8, 1)));
		// One busy cell at (8,8) inside the span is enough to refuse the item, and freeing it
		// allows the placement again.
		Inventory3D.busySet(1, 1, Inventory3D.GridToIndex(8, 8), true);
		Assert.False(Inventory3D.canAddInPos(new Vector2(2, 3), Inventory3D.GridToIndex(7, 6)));
		Inventory3D.busySet(1, 1, Inventory3D.GridToIndex(8, 8), false);
		Assert.True(Inventory3D.canAddInPos(new Vector2(2, 3), Inventory3D.GridToIndex(7, 6)));
	}

	[Fact]
	public void AnItemThatFindsNoRoomDropsAgain()
	{
		Play.Load("Lorencia");
		Play.Do("frames 1");
		// With the whole grid busy, addItem can't place the boots, so inInv stays false and the
		// drop sound plays.
		Inventory3D.busySet(8, 8, 1, true);
		Item boots = Play.Get<Item>("Bronze Boots");
		Inventory3D.addItem(boots.gameObject);
		Assert.False(boots.inInv);
		Assert.Contains("sound dropItem", Play.Printed);
	}
}

public class FightRuleTests
{
	[Fact]
	public void DefenseLowersTheDamageAndNoDamageIsAMiss()
	{
		Play.Load("Lorencia");
		Play.Do("frames 1");
		RPG_player player = Play.Get<RPG_player>("Player");
		// A kick of 5 costs 5 with defense 0 and 3 with defense 50. With defense 124 it costs
		// nothing, which shows Miss and sets isMiss.
		player.kick(5);
		Assert.Equal(95, RPG_player.health);
		RPG_player.defense = 50;
		player.kick(5);
		Assert.Equal(92, RPG_player.health);
		Assert.Equal("-3", player.gtext.text);
		RPG_player.defense = 124;
		player.kick(5);
		Assert.Equal(92, RPG_player.health);
		Assert.Equal("Miss", player.gtext.text);
		Assert.True(RPG_player.isMiss);
	}

	[Fact]
	public void DoctorHealsUpToMaxHealthAndTheDeadPlayerReturnsAfterThreeSeconds()
	{
		Play.Load("Lorencia");
		Play.Do("frames 1");
		RPG_player player = Play.Get<RPG_player>("Player");
		RPG_player.health = 40;
		// 40 + 30 = 70, and a further 50 would make 120, which stops at 100.
		player.doctor(30);
		Assert.Equal(70, RPG_player.health);
		player.doctor(50);
		Assert.Equal(100, RPG_player.health);
		// Non-zero experience and a moved position let the respawn check show that both are reset.
		RPG_player.exp = 300;
		player.transform.position = new Vector3(240, 5, 180);
		// 200 damage kills the player. isDied is still set after 145 frames and clears by 175,
		// when the player is back at the start with full health and no experience.
		player.kick(200);
		Play.Do("frames 20");
		Assert.True(RPG_player.isDied);
		Assert.Equal("died1", player.Hero.animation.playing);
		Assert.Contains("sound dieSound", Play.Printed);
		Play.Do("frames 125");
		Assert.True(RPG_player.isDied);
		Play.Do("frames 30");
		Assert.False(RPG_player.isDied);
		Assert.Equal(new Vector3(254, 5, 199), player.transform.position);
		Assert.Equal(100, RPG_player.health);
		Assert.Equal(0, RPG_player.exp);
	}

	[Fact]
	public void AMonsterDiesOnceGivingExperienceAndLootAndIsRemovedAfterFiveSeconds()
	{
		Play.Load("Lorencia");
		Play.Do("frames 1");
		Monster spider = Play.Get<Monster>("Spider");
		// Kicks that keep coming after the spider dies must not repeat its reward: one 100
		// experience gain, one die sound and one dropped item clone.
		spider.kick(60);
		spider.kick(60);
		Play.Do("frames 30");
		spider.kick(60);
		Play.Do("frames 30");
		Assert.Equal(100, RPG_player.exp);
		Assert.Equal(1, Play.Printed.Split('\n').Count(l => l.Trim() == "sound dieSound"));
		Assert.Equal("die", spider.animation.playing);
		Assert.Equal(1, Engine.Live().Count(g => g.name.EndsWith("(Clone)") && g.GetComponent<Item>() != null));
		// Counting from the first kicks, the spider still exists 240 frames later and is gone 20
		// frames after that.
		Play.Do("frames 180");
		Assert.True(spider != null);
		Play.Do("frames 20");
		Assert.True(spider == null);
	}

	[Fact]
	public void DropPicksFromTheTierOfTheStrengthOrOneInTenFromAll()
	{
		Play.Load("Lorencia");
		Play.Do("frames 1");
		Drop drop = Play.Get<Drop>("HUD");
		GameObject rare = drop.clothes100[0];
		// clothesAll is cut down to one item, so any pick from the whole list appears as an Axe
		// clone and can be told apart from tier picks.
		drop.clothesAll = new[] { rare };
		Random.seed = 7;
		// Makes thirty drops for each of strengths 3, 8, 15 and 40 and records the newest live
		// object's name. Seed 7 makes the counts repeatable.
		var names = new[] { 3.0, 8, 15, 40 }.Select(s => Enumerable.Range(0, 30).Select(i => { drop.dropi(s, Vector3.zero); return Engine.Live().Last().name; }).ToList()).ToList();
		string[] tiers = { "Health potion(Clone)", "Bronze Boots(Clone)", "Bronze Armor(Clone)", "Axe(Clone)" };
		for (int t = 0; t < 3; t++)
		{
			Assert.All(names[t], n => Assert.Contains(n, new[] { tiers[t], "Axe(Clone)" }));
			// Each lower tier yields its own item, or the all-list item 1 to 8 times in 30.
			Assert.InRange(names[t].Count(n => n == "Axe(Clone)"), 1, 8);
		}
		Assert.All(names[3], n => Assert.Equal("Axe(Clone)", n));
	}
}

public class MoverRuleTests
{
	static Moveable Mover()
	{
		Play.Load("Lorencia");
		Play.Do("frames 1");
		return Play.Get<Moveable>("NPC");
	}

	[Fact]
	public void FindPointStopsWithoutPointsKeepsOneAndAdvancesWithinRangeUntilTheLast()
	{
		Moveable mover = Mover();
		mover.points = new Vector3[0];
		// With no points the mover stops, and with a single point it walks to index 0.
		mover.FindPoint(0);
		Assert.Equal("Stay", mover.command);
		mover.points = new[] { mover.transform.position + new Vector3(1, 3, 0) };
		mover.FindPoint(0);
		Assert.Equal("Walk", mover.command);
		Assert.Equal(0, mover.curpoint);
		mover.points = new[] { mover.transform.position + new Vector3(4, 0, 0), mover.transform.position + new Vector3(20, 0, 0) };
		// Point 0 is only 4 units away and counts as reached, so FindPoint moves on to point 1.
		// Asking from 1 keeps the last index, and asking beyond it stops the mover.
		mover.FindPoint(0);
		Assert.Equal(1, mover.curpoint);
		mover.FindPoint(1);
		Assert.Equal(1, mover.curpoint);
		Assert.Equal("Walk", mover.command);
		mover.FindPoint(2);
		Assert.Equal("Stay", mover.command);
	}

	[Fact]
	public void SpeedFollowsTheFacingAndOnlyAGroundedMoverSteers()
	{
		Moveable mover = Mover();
		// Rotation speed 0 keeps the facing at identity, so velocity can be read along the z axis.
		mover.rotationSpeed = 0;
		mover.transform.rotation = Quaternion.identity;
		mover.FixedUpdate();
		mover.rigidbody.velocity = Vector3.zero;
		// The target lies 60 degrees off forward. Without ground contact, FixedUpdate leaves the
		// velocity at zero.
		mover.setTargetCourse(mover.transform.position + new Vector3(Mathf.Sqrt(3), 0, 1) * 10);
		mover.FixedUpdate();
		Assert.Equal(Vector3.zero, mover.rigidbody.velocity);
		// After OnCollisionStay reports ground, the forward component becomes 1.5. A target
		// straight behind gives 0.
		mover.OnCollisionStay();
		mover.FixedUpdate();
		Assert.Equal(1.5f, mover.rigidbody.velocity.z, 3);
		mover.setTargetCourse(mover.transform.position - new Vector3(0, 0, 10));
		mover.OnCollisionStay();
		mover.FixedUpdate();
		Assert.Equal(0, mover.rigidbody.velocity.z, 3);
		// A target 0.5 units away already counts as reached, so the command becomes Stay.
		mover.setTargetCourse(mover.transform.position + new Vector3(0.5f, 0, 0));
		Assert.Equal("Stay", mover.command);
		Assert.Equal(6.32f, mover.CalculateJumpVerticalSpeed(), 2);
	}
}

public class HudRuleTests
{
	[Fact]
	public void SsetDipClearsTheTopRowsOfTheShareLostAndRefills()
	{
		// On a 32-row bar, losing 25 clears the top 8 rows (24-31) and keeps rows 0-23. Losing 100
		// clears row 0, and 0 refills row 31.
		Texture2D bar = new Texture2D(32, 32);
		Inventory.sset_dip(25, bar);
		Assert.Equal(new float[] { 1, 1, 0, 0 }, new[] { 0, 23, 24, 31 }.Select(r => bar.GetPixel(5, r).a));
		Inventory.sset_dip(100, bar);
		Assert.Equal(0, bar.GetPixel(5, 0).a);
		Inventory.sset_dip(0, bar);
		Assert.Equal(1, bar.GetPixel(5, 31).a);
	}
}
