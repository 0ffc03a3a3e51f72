/*
 * Plays the Lorencia scene through Play's command strings and checks the inventory from start to
 * finish: picking items off the ground, dragging them between grid cells, wearing them on clothes
 * slots, dropping them back into the world and using a potion. Every test begins with Play.Load,
 * directly or through PickUp, so each one starts from a freshly reset static state instead of
 * depending on the others. Mouse positions come from Play.Over, which projects world objects with
 * the main camera and inventory-view objects with invCam. Frame counts give the walk to an item,
 * the placement and the drop time to finish.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests
{
	/// <summary>
	/// Resolved on every access, so it follows the Inventory object of whichever scene was loaded
	/// last.
	/// </summary>
	static Camera invCam { get { return Play.Get<Inventory3D>("Inventory").cam; } }

	// In Lorencia, clicks an item on the ground, waits for the player to carry it into the inventory
	// and opens the inventory.
	static Item PickUp(string name)
	{
		Play.Load("Lorencia");
		Play.Do("frames 1");
		Item item = Play.Get<Item>(name);
		// The hover must come before click 0 so the click lands on the item, and 150 frames cover
		// the walk. The last frame after key i lets the opened inventory draw before callers hover
		// over it with invCam.
		Play.Do(Play.Over(item.gameObject), "click 0", "frames 150", "key i", "frames 1");
		return item;
	}

	[Fact]
	public void HoveredItemIsOutlinedAndNamedAndAClickPutsItIntoTheFirstFreeCell()
	{
		Play.Load("Lorencia");
		Play.Do("frames 1");
		Item potion = Play.Get<Item>("Health potion");
		Play.Do(Play.Over(potion.gameObject), "frames 2");
		Assert.Equal("Toon/Basic Outline", potion.renderer.material.shader.name);
		Assert.True(Play.Shown("Health potion - 1") && Play.Shown("icon_get"));
		Play.Do("click 0", "frames 150");
		Assert.True(potion.inInv);
		Assert.Equal(1, potion.posInInv);
		// An 8 by 8 item needs the whole grid, so false here shows the potion's cell is now taken.
		Assert.False(Inventory3D.canAdd(new Vector2(8, 8)));
		Assert.False(((GameObject)Inventory3D.cells[1]).GetComponent<Cell>().free);
		// A placed item sits at its cell's position plus the marginInv offset.
		Assert.Equal(Inventory3D.marginInv, potion.transform.position - ((GameObject)Inventory3D.cells[1]).transform.position);
		Assert.False(Cursor.getGlobal);
	}

	[Fact]
	public void ItemsAreDraggedOverCellsPlacedWornOnTheirSlotAndDroppedBackInTheWorld()
	{
		Item armor = PickUp("Bronze Armor");
		Inventory3D inv = Play.Get<Inventory3D>("Inventory");
		Play.Do(Play.Over(armor.gameObject, invCam), "frames 2");
		Assert.True(Play.Shown("Bronze Armor - 1") && Play.Shown("Defense 10"));
		Play.Do("click 0");
		Assert.Equal(armor.gameObject, Inventory3D.currentItem);
		// Cell (7,7) near the corner is expected to refuse the armor and turn dark red, while
		// (4,3) accepts it and turns dark green.
		GameObject cell = (GameObject)Inventory3D.cells[Inventory3D.GridToIndex(7, 7)];
		Play.Do(Play.Over(cell.transform.position + armor.marginInv, invCam), "frames 2");
		Assert.Equal(new Color(0.5f, 0, 0), cell.renderer.material.color);
		cell = (GameObject)Inventory3D.cells[Inventory3D.GridToIndex(4, 3)];
		Play.Do(Play.Over(cell.transform.position + armor.marginInv, invCam), "frames 2");
		Assert.Equal(new Color(0, 0.5f, 0), cell.renderer.material.color);
		Play.Do("click 0", "frames 30");
		// Placed at (4,3), the armor's span reaches (5,5), so it is 2 wide and 3 tall, and its old
		// cell 1 is freed.
		Assert.Equal(Inventory3D.GridToIndex(4, 3), armor.posInInv);
		Assert.Null(Inventory3D.currentItem);
		Assert.False(((GameObject)Inventory3D.cells[Inventory3D.GridToIndex(5, 5)]).GetComponent<Cell>().free);
		Assert.True(((GameObject)Inventory3D.cells[1]).GetComponent<Cell>().free);

		Play.Do(Play.Over(armor.gameObject, invCam), "click 0");
		// clothes[1] is the armor slot here. Wearing it adds 10 defense, switches the body to a
		// transparent shader and leaves hand_L as lHand's only child.
		Play.Do(Play.Over(inv.clothes[1], invCam), "frames 2", "click 0", "frames 30");
		Assert.True(armor.inClothes);
		Assert.False(inv.clothes[1].GetComponent<Cloth>().free);
		Assert.Equal(10, RPG_player.addDef);
		Assert.Equal("Transparent/Diffuse", inv.objBody.renderer.material.shader.name);
		Assert.Equal("hand_L", inv.lHand.transform.Cast<Transform>().Single().name);

		// Clicking the item, moving to screen point 300,300 outside the inventory and clicking
		// again drops it into the world. After 60 frames it rests at height 5 with its mesh and
		// bonus removed.
		Play.Do(Play.Over(armor.gameObject, invCam), "click 0", "mouse 300 300", "click 0", "frames 60");
		Assert.False(armor.inInv);
		Assert.Null(Play.Find("ArmorMesh(Clone)"));
		Assert.Equal(0, RPG_player.addDef);
		Assert.Equal("Diffuse", inv.objBody.renderer.material.shader.name);
		Assert.Equal(5, armor.transform.position.y, 2);

		// Picking it up and wearing it again checks that the bonus comes back after a drop.
		Play.Do(Play.Over(armor.gameObject), "click 0", "frames 100");
		Play.Do(Play.Over(armor.gameObject, invCam), "click 0");
		Play.Do(Play.Over(inv.clothes[1], invCam), "frames 2", "click 0", "frames 30");
		Assert.True(armor.inClothes);
		Assert.Equal(10, RPG_player.addDef);
	}

	[Fact]
	public void ClothesTakenOffLeaveTheSkeletonAndOtherWornClothesKeepTheirBones()
	{
		Item armor = PickUp("Bronze Armor");
		Item boots = Play.Get<Item>("Bronze Boots");
		Inventory3D inv = Play.Get<Inventory3D>("Inventory");
		Play.Do(Play.Over(armor.gameObject, invCam), "click 0", Play.Over(inv.clothes[1], invCam), "frames 2", "click 0", "frames 30");
		Play.Do(Play.Over(boots.gameObject), "click 0", "frames 150");
		Play.Do(Play.Over(boots.gameObject, invCam), "click 0", Play.Over(inv.clothes[4], invCam), "frames 2", "click 0", "frames 30");
		Play.Do(Play.Over(armor.gameObject, invCam), "click 0", "mouse 300 300", "click 0", "frames 60");
		Assert.Empty(inv.lHand.transform.Cast<Transform>());
		Transform skeleton = inv.lHand.transform.parent;
		Assert.All(Play.Find("BootsMesh(Clone)").GetComponentInChildren<SkinnedMeshRenderer>().bones, b => Assert.Equal(skeleton, b.parent.parent));
	}

	[Fact]
	public void AWornWeaponSitsInAHandAddsStrengthAndLendsItsKick()
	{
		Item axe = PickUp("Axe");
		Inventory3D inv = Play.Get<Inventory3D>("Inventory");
		Play.Do(Play.Over(axe.gameObject, invCam), "click 0");
		Play.Do(Play.Over(inv.clothes[6], invCam), "frames 2", "click 0", "frames 30");
		Assert.Equal(inv.lHand.transform, Play.Find("AxeMesh(Clone)").transform.parent);
		Assert.Equal(15, RPG_player.addStr);
		Assert.Equal("kick2", RPG_player.animKickName);
		Play.Do("key c", "frames 1");
		Assert.True(Play.Shown("Damage 20 + 15"));
	}

	[Fact]
	public void RightClickOnAPotionInTheInventoryHealsCappedAndUsesItUp()
	{
		Item potion = PickUp("Health potion");
		// Health starts at 70 so a heal that would overshoot must stop at 100.
		RPG_player.health = 70;
		Play.Do(Play.Over(potion.gameObject, invCam), "click 1");
		Assert.Equal(100, RPG_player.health);
		Assert.Contains("sound potSound", Play.Printed);
		Assert.True(potion.deleted);
		Assert.True(((GameObject)Inventory3D.cells[1]).GetComponent<Cell>().free);
		// The item is flagged deleted at once, but its object is destroyed only later, so the
		// Unity null comparison turns true after 80 frames.
		Play.Do("frames 80");
		Assert.True(potion == null);
	}
}
