// The scenes the scripts load, built in code as the engine player would load them from scene files:
// the objects the scripts look up or use, with blank placeholders for art and sound.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each builder only creates objects; Engine.Load first destroys the previous scene's objects and
/// clears its lists, then runs the builder registered under the scene's name.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Must run before the first Engine.Load, because Load looks the name up in a dictionary and an
	/// unregistered name throws KeyNotFoundException.
	/// </summary>
	public static void Register()
	{
		Engine.Register("Menu", Menu);
		// Both loading scenes share one builder; each lambda fixes the level name that Loading
		// writes into the Loading script.
		Engine.Register("Loading_Lorencia", () => Loading("Lorencia"));
		Engine.Register("Loading_All_items", () => Loading("All_items"));
		// Add returns the component, so .gameObject recovers the object and StringTable lands on
		// the same object as Select.
		Engine.Register("Select", () => Add<StringTable>(Add<Select>(new GameObject("Select")).gameObject));
		Engine.Register("Lorencia", Lorencia);
		Engine.Register("All_items", AllItems);
	}

	// Adds a script with each empty public art or sound field given a blank placeholder named after it.
	static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		// Type.GetFields() with no flags yields only public fields, so private art or sound fields
		// keep whatever the script gives them.
		foreach (FieldInfo f in typeof(T).GetFields())
			if (f.GetValue(c) == null)
			{
				if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
				// A field typed Texture also gets a Texture2D, which derives from it; every
				// placeholder texture is 32 by 32 unless the caller replaces it, as Menu does.
				if (f.FieldType == typeof(Texture2D) || f.FieldType == typeof(Texture)) f.SetValue(c, new Texture2D(32, 32) { name = f.Name });
				if (f.FieldType == typeof(GUISkin)) f.SetValue(c, new GUISkin { name = f.Name });
				if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle());
			}
		return c;
	}

	static GameObject Make(string name, Vector3 position, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static Renderer Look<T>(GameObject go) where T : Renderer
	{
		T r = go.AddComponent<T>();
		// Each renderer gets its own material named after its object, so materials can be told
		// apart by name.
		r.material = new Material(Shader.Find("Diffuse")) { name = go.name };
		return r;
	}

	static Collider Box(GameObject go, Vector3 size, Vector3 center, bool trigger = false)
	{
		// An existing collider is reused, so calling Box twice on one object resizes that collider
		// instead of adding a second one.
		Collider c = go.GetComponent<Collider>() ?? go.AddComponent<Collider>();
		c.size = size;
		c.center = center;
		c.isTrigger = trigger;
		return c;
	}

	static void Clips(GameObject go, params string[] names)
	{
		// Clips are registered under the given names only; the stub's CrossFade logs a message for
		// any other name and leaves the playing clip unchanged.
		Animation a = go.AddComponent<Animation>();
		foreach (string n in names) a.AddClip(new AnimationClip { name = n }, n);
	}

	static GameObject Camera(string name, Vector3 position, Transform parent, float size, float depth)
	{
		GameObject go = Make(name, position, parent);
		// A 90 degree turn about x points the camera's forward from +z to -y, so every camera
		// built here looks straight down.
		go.transform.rotation = Quaternion.Euler(90, 0, 0);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographicSize = size;
		cam.depth = depth;
		return go;
	}

	static void Menu()
	{
		new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";
		GameObject menu = new GameObject("Menu");
		menu.AddComponent<AudioSource>();
		// Assigned after Add, so this 250 by 216 texture replaces the 32 by 32 placeholder Add put
		// there.
		Add<Menu>(menu).menuTexture = new Texture2D(250, 216) { name = "menuTexture" };
		Add<StringTable>(menu);
		GameObject logo = new GameObject("Logo") { tag = "Logo" };
		Look<Renderer>(logo);
	}

	static void Loading(string level)
	{
		GameObject go = new GameObject("Loading");
		Add<Loading>(go).Level = level;
		Add<StringTable>(go);
	}

	// A body with bones named as the hero's, for clothes and mannequins.
	static Transform[] Bones(GameObject body, params string[] names)
	{
		SkinnedMeshRenderer skin = (SkinnedMeshRenderer)Look<SkinnedMeshRenderer>(body);
		// Names ending in L go 0.4 to the left, all others 0.4 to the right, and names starting
		// with hand are raised 1.2. For example, hand_L sits at body + (-0.4, 1.2, 0) and foot_R
		// at body + (0.4, 0, 0).
		skin.bones = Array.ConvertAll(names, n => Make(n, body.transform.position + new Vector3(n.EndsWith("L") ? -0.4f : 0.4f, n.StartsWith("hand") ? 1.2f : 0, 0), body.transform).transform);
		return skin.bones;
	}

	static GameObject Prefab(GameObject go)
	{
		Engine.Prefab(go);
		return go;
	}

	// An item lying at position: Item with its model, sound and box, as the prefabs are made.
	static Item Thing(string name, Vector3 position, int lngPos, Vector2 size, string clothType = "", GameObject clothItem = null)
	{
		GameObject go = Make(name, position);
		go.AddComponent<AudioSource>();
		Look<Renderer>(go);
		// A box half a unit tall centred 0.25 up spans y 0 to 0.5 from the item's origin, so it
		// rests on the ground the item is placed on.
		Box(go, new Vector3(1, 0.5f, 1), new Vector3(0, 0.25f, 0));
		Item item = Add<Item>(go);
		item.Obj = go;
		item.lngPos = lngPos;
		item.sizeGlobal = size;
		item.clothType = clothType;
		item.clothItem = clothItem;
		return item;
	}

	static Item Potion(Vector3 position)
	{
		Item item = Thing("Health potion", position, 20, new Vector2(1, 1));
		Add<Potion>(item.gameObject).healthNum = 50;
		return item;
	}

	// A clothes prefab: a skinned mesh on bones named as the hero's.
	static GameObject Mesh(string name, params string[] bones)
	{
		// Each call builds a new prefab, so every armor or boots item, loose or loot, owns a
		// separate mesh prefab.
		GameObject mesh = Prefab(new GameObject(name));
		Bones(Make("mesh", Vector3.zero, mesh.transform), bones);
		return mesh;
	}

	static Item Armor(Vector3 position)
	{
		Item item = Thing("Bronze Armor", position, 84, new Vector2(2, 3), "Body", Mesh("ArmorMesh", "hand_L", "hand_R", "foot_L", "foot_R"));
		item.defense = 10;
		return item;
	}

	static Item Boots(Vector3 position)
	{
		Item item = Thing("Bronze Boots", position, 85, new Vector2(2, 2), "Boots", Mesh("BootsMesh", "foot_L", "foot_R"));
		item.defense = 4;
		return item;
	}

	static Item Weapon(Vector3 position)
	{
		GameObject mesh = Prefab(new GameObject("AxeMesh"));
		Look<Renderer>(mesh);
		// The axe's mesh is a plain renderer without bones, and its cloth type LR matches the two
		// hand slots World creates.
		Item item = Thing("Axe", position, 40, new Vector2(1, 3), "LR", mesh);
		item.strength = 15;
		item.animName = "kick2";
		return item;
	}

	// Terrain, the player with the hero and the main camera, the HUD and the inventory: both demo levels.
	static void World()
	{
		GameObject terrain = Make("Terrain", new Vector3(250, 0, 200));
		// A 500 by 10 by 500 box centred at (250, 0, 200) spans x 0 to 500 and z -50 to 450, with
		// its top at y 5, the height where the player, monsters and items are placed.
		Box(terrain, new Vector3(500, 10, 500), Vector3.zero);

		GameObject player = Make("Player", new Vector3(254, 5, 199));
		player.tag = "Player";
		player.AddComponent<AudioSource>();
		GUIText gtext = player.AddComponent<GUIText>();
		RPG_player rpg = Add<RPG_player>(player);
		Box(player, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
		rpg.gtext = gtext;
		// The chained assignment stores the hero in RPG_player and keeps it for the bones, parts
		// and inventory below.
		GameObject hero = rpg.Hero = Make("Hero", player.transform.position, player.transform);
		Clips(hero, "go", "run", "stay", "hit", "kick1", "kick2", "died1");
		// The bones come back in name order, so bones[0] is hand_L and bones[1] is hand_R, which
		// the inventory uses as left and right hand.
		Transform[] bones = Bones(Make("body", hero.transform.position, hero.transform), "hand_L", "hand_R", "foot_L", "foot_R");
		GameObject main = Camera("Main Camera", player.transform.position + new Vector3(0, 20, 0), player.transform, 10, 0);
		main.tag = "MainCamera";
		// The setter clamps height to 1 - 0.1 = 0.9, so the camera covers pixels (0, 72, 960,
		// 648). With orthographic size 10 that is 20 / 648, about 0.031 world units per pixel.
		main.GetComponent<Camera>().rect = new Rect(0, 0.1f, 1, 1);

		GameObject inventory = Make("Inventory", new Vector3(600, 100, 100));
		GameObject invCam = Camera("invCam", inventory.transform.position + new Vector3(-23.5f, 10, -8), inventory.transform, 25, 1);
		// A zero rect gives an empty pixel rect, so Program.Show never chooses this camera unless
		// a script widens its rect.
		invCam.GetComponent<Camera>().rect = new Rect(0, 0, 0, 0);
		Inventory3D inv3d = Add<Inventory3D>(inventory);
		inv3d.cam = invCam.GetComponent<Camera>();
		inv3d.Hero = hero;
		inv3d.rHand = bones[1].gameObject;
		inv3d.lHand = bones[0].gameObject;
		// The five parts are built in the order of this array, and the next line relies on that
		// order.
		GameObject[] parts = Array.ConvertAll(new[] { "Body", "Gloves", "Pants", "Boots", "Cap" }, n => { GameObject g = Make(n, hero.transform.position, hero.transform); Look<Renderer>(g); return g; });
		inv3d.objBody = parts[0]; inv3d.objGloves = parts[1]; inv3d.objPants = parts[2]; inv3d.objBoots = parts[3]; inv3d.objCap = parts[4];
		GameObject cell = Prefab(new GameObject("Cell"));
		Add<Cell>(cell);
		Look<Renderer>(cell);
		Box(cell, new Vector3(10, 0.1f, 10), Vector3.zero);
		inv3d.Cell = cell;
		// slots, xs and zs are parallel arrays. Slot i sits at inventory + (xs[i], -7, zs[i]), so
		// Body lands at (596.5, 93, 101) and spare at (600, 93, 140).
		string[] slots = { "spare", "Body", "Gloves", "Pants", "Boots", "Cap", "LR", "LR" };
		float[] xs = { 0, -3.5f, -7, 0, 3.5f, 7, 7, -7 }, zs = { 40, 1, 1, 1, 1, 1, 4, 4 };
		inv3d.clothes = new GameObject[slots.Length];
		for (int i = 0; i < slots.Length; i++)
		{
			GameObject slot = inv3d.clothes[i] = Make(slots[i], inventory.transform.position + new Vector3(xs[i], -7, zs[i]), inventory.transform);
			Add<Cloth>(slot);
			Look<Renderer>(slot);
			Box(slot, new Vector3(2.5f, 0.1f, 2.5f), Vector3.zero);
		}

		GameObject hud = new GameObject("HUD");
		hud.AddComponent<AudioSource>();
		Add<Inventory>(hud).invCam = invCam.GetComponent<Camera>();
		Add<Cursor>(hud);
		Add<Settings>(hud);
		Add<Sound>(hud);
		Drop drop = Add<Drop>(hud);
		// Loot prefabs are built at the origin. Potion, boots, armor and weapon go one each to
		// clothes5, clothes10, clothes20 and clothes100, and clothesAll holds all four.
		GameObject[] loot = { Prefab(Potion(Vector3.zero).gameObject), Prefab(Boots(Vector3.zero).gameObject), Prefab(Armor(Vector3.zero).gameObject), Prefab(Weapon(Vector3.zero).gameObject) };
		drop.clothes5 = new[] { loot[0] };
		drop.clothes10 = new[] { loot[1] };
		drop.clothes20 = new[] { loot[2] };
		drop.clothes100 = new[] { loot[3] };
		drop.clothesAll = loot;
		Add<StringTable>(hud);
		Add<Test>(hud);
		Add<Init>(hud);
	}

	static GameObject Monster(string name, Vector3 position)
	{
		GameObject go = Make(name, position);
		Monster m = Add<Monster>(go);
		Box(go, new Vector3(1.5f, 2, 1.5f), new Vector3(0, 1, 0));
		m.gtext = go.AddComponent<GUIText>();
		m.pparticleEmitter = go.AddComponent<ParticleEmitter>();
		Clips(go, "run", "stay", "attack", "hit", "die", "look");
		m.goObj = Make(name + " post", position);
		m.BodyModel = Make("BodyModel", position, go.transform);
		Look<Renderer>(m.BodyModel);
		m.lngName = 100;
		// lookRange is read after Add and nothing here sets it, so the trigger's width and depth
		// are the Monster script's own default.
		Add<MonsterLook>(Box(Make("Look", position, go.transform), new Vector3(m.lookRange, 1, m.lookRange), new Vector3(0, 0.5f, 0), true).gameObject);
		// Look and Kick are trigger boxes on child objects, so they move with the monster and are
		// separate from its solid body box.
		Add<MonsterKick>(Box(Make("Kick", position, go.transform), new Vector3(2, 1, 2), new Vector3(0, 0.5f, 0), true).gameObject);
		return go;
	}

	static void Lorencia()
	{
		World();
		// The first spider stands 6 units east of the player's start at (254, 5, 199).
		Monster("Spider", new Vector3(260, 5, 199));
		Monster("Spider 2", new Vector3(246, 5, 190));
		Potion(new Vector3(254, 5, 205));
		Armor(new Vector3(249, 5, 205));
		Boots(new Vector3(259, 5, 205));
		Weapon(new Vector3(249, 5, 194));
		GameObject storage = Make("Storage", new Vector3(246, 5, 199));
		Look<Renderer>(storage);
		Box(storage, new Vector3(2, 1.5f, 1.5f), new Vector3(0, 0.75f, 0));
		Add<Storage>(storage).Obj = storage;

		GameObject npc = Make("NPC", new Vector3(240, 5, 212));
		// The NPC is the only object in these scenes with a Rigidbody.
		npc.AddComponent<Rigidbody>();
		Box(npc, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
		Moveable mover = Add<Moveable>(npc);
		// The route starts at the NPC's own position, then goes 12 units along -x and 12 units
		// along +z.
		mover.points = new[] { new Vector3(240, 5, 212), new Vector3(228, 5, 212), new Vector3(228, 5, 224) };
		Add<Seeker>(npc);
		Clips(npc, "walk", "idle");
		Add<AnimSlow>(npc);
		GameObject gate = Make("Gate", new Vector3(234, 5, 212));
		// The gate's trigger spans x 233.5 to 234.5 and z 210 to 214, so the first leg of the NPC
		// route, along z 212 from x 240 to 228, crosses it.
		Box(gate, new Vector3(1, 4, 4), new Vector3(0, 2, 0), true);
		Add<CollisionLogger>(gate);
	}

	static void AllItems()
	{
		World();
		Potion(new Vector3(254, 5, 205));
		Armor(new Vector3(249, 5, 205));
		Boots(new Vector3(259, 5, 205));
		Weapon(new Vector3(249, 5, 194));
		GameObject mannequin = Make("Mannequin", new Vector3(262, 5, 195));
		EquipmentWearer wearer = Add<EquipmentWearer>(mannequin);
		// The mannequin gets its own mesh prefabs, separate from the ones held by the items.
		wearer.armor = Mesh("ArmorMesh", "hand_L", "hand_R", "foot_L", "foot_R");
		wearer.boots = Mesh("BootsMesh", "foot_L", "foot_R");
		wearer.TargetObject = Make("Target", mannequin.transform.position, mannequin.transform);
		// The skin hangs under Target and carries bones with the hero's bone names.
		Bones(Make("skin", mannequin.transform.position, wearer.TargetObject.transform), "hand_L", "hand_R", "foot_L", "foot_R");
	}
}
