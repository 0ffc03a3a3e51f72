/*
 * Drives a 3D inventory made of an 8-by-8 grid of cell objects under this transform, plus
 * equipment slots. While an item is held in currentItem, each frame slides it under the cursor,
 * raycasts to find the nearest cell and slot, and tints them; a click then drops, equips or stores
 * it. Grid positions are indices 1 to 64, laid out as 8(column-1)+row and shared through static
 * fields, so canAdd, canAddInPos, busySet and bgSet all decode the same numbering. Equipping
 * grafts clothing bones onto the hero's skeleton and records them in the item's delItems so that
 * clearArr can remove them later. Every half second the equipped items' strength and defense are
 * summed into RPG_player.
 */
using UnityEngine;
using System;
using System.Linq;

[Serializable]
public class Inventory3D : MonoBehaviour {
	/// <summary>
	/// Prefab cloned 64 times in Start to form the grid; each clone must carry a Cell component.
	/// </summary>
	public GameObject Cell;
	public Texture2D invTx1;
	public Texture2D invTx2;
	public Camera cam;
	public GameObject Hero;
	/// <summary>
	/// Slot objects whose names are compared with an item's clothType and passed to
	/// hideShowBodyParts; the drag, click and clearAll loops start at 1, skipping element 0.
	/// </summary>
	public GameObject[] clothes;
	/// <summary>
	/// Parent for "LR" items whose slot has a positive local x; rHand takes the rest.
	/// </summary>
	public GameObject lHand;
	public GameObject rHand;
	public GameObject objBody;
	public GameObject objGloves;
	public GameObject objPants;
	public GameObject objBoots;
	public GameObject objCap;
	private GameObject tmp;
	/// <summary>
	/// Cell objects keyed 1 to 64; Start never assigns index 0.
	/// </summary>
	public static UnityScript.Lang.Array cells;
	/// <summary>
	/// Static alias of clothes, set in Start, so the static busySetCloth and bgSetCloth can reach
	/// the slots.
	/// </summary>
	public static UnityScript.Lang.Array clothes_stat;
	public static GameObject currentItem=null;
	/// <summary>
	/// Cleared every frame an item is held, and restored only once takeTime has passed with nothing
	/// held.
	/// </summary>
	public static bool canTake=true;
	/// <summary>
	/// Holds the objects stored through addItem; they leave it when dropped or when their Item is
	/// flagged deleted.
	/// </summary>
	public static UnityScript.Lang.Array items;
	/// <summary>
	/// Output of canAdd: the first cell of the block it last reserved, which addItem reads.
	/// </summary>
	public static int addPos=0;
	public static Vector3 marginInv=new Vector3(0,3,-3);
	public static Vector3 marginInvCloth=new Vector3(0,0,-1);
	public static Transform invTransform;
	/// <summary>
	/// Shared scratch index that nearly every grid method overwrites; no value survives between
	/// calls.
	/// </summary>
	public static int CellIndex;
	/// <summary>
	/// While true, the next bookkeeping pass shows the body part of every free slot and then clears
	/// this flag.
	/// </summary>
	public static bool checkBodyParts=true;

	/// <summary>
	/// Column a and row i give index i+(a-1)*10-(2a-1)+1, which reduces to 8(a-1)+i, the
	/// GridToIndex formula: a=2, i=3 gives 11. Columns advance along +x and rows along -z, 2.2
	/// units apart.
	/// </summary>
	public void Start () 
	{
		clothes_stat=clothes;
		invTransform=transform;
		cells=new UnityScript.Lang.Array();
		items=new UnityScript.Lang.Array();
		for(var a=1;a<9;a++){
			for(var i=1;i<9;i++){
				CellIndex=i+(a-1)*10-(2*a-1)+1;
				cells[CellIndex] = (GameObject)Instantiate(Cell, 
					new Vector3(transform.position.x+a*2.2f-10.2f, 
						transform.position.y-7, 
						transform.position.z-i*2.2f-3), 
					transform.rotation);
				GameObject cell=(GameObject)cells[CellIndex];
				cell.transform.parent=invTransform;
				Vector3 scale=cell.transform.localScale;
				scale.x=.23f;
				scale.z=.23f;
				cell.transform.localScale=scale;
			}
		}
		// Every cell and slot starts gray.
		clearAll();
	}

	public void Update ()
	{
		Item ci=null;
		if (currentItem!=null){
			clearAll();
			canTake=false;
			ci = currentItem.GetComponent<Item>();
			// Removes whatever the held item put on the hero, so picking up an equipped item takes
			// it off; after the first frame the list is empty.
			clearArr(ci.delItems);
			ci.newPosInInv=0;
			ci.newPosInClothes=0;
			// The plane is horizontal through the item's current height, so the dragged item moves
			// at a fixed y.
			var plane = new Plane(Vector3.up, currentItem.transform.position);var ray = cam.ScreenPointToRay (Input.mousePosition);var hitdist = 0.0f;RaycastHit[] hits=null;
			if (plane.Raycast (ray, out hitdist)) {
				var targetPoint = ray.GetPoint (hitdist);currentItem.transform.position=targetPoint;
				// Cells are tested with the ray shifted by the item's marginInv, the same offset a
				// stored item sits at over its cell; the shift is undone before the slot test.
				ray.origin=ray.origin-ci.marginInv;
				hits=Physics.RaycastAll(ray.origin, ray.direction, 20);
				// Takes the lowest-index cell within 1.5 units of any hit point; 0 means none.
				for(var i=1;i<cells.length;i++){
					var found=false;
					for (var j=0;j<hits.Length;j++) {
						var hit = hits[j]; 
						if (Vector3.Distance (hit.point, ((GameObject)cells[i]).transform.position) < 1.5f){
							ci.newPosInInv=i;
							found=true;
							break;
						}
					}
					if(found)break;
				}
				ray.origin=ray.origin+ci.marginInv;
				hits=Physics.RaycastAll(ray.origin, ray.direction, 20);
				for(var i=1;i<clothes.Length;i++){
					var found=false;
					for (var j=0;j<hits.Length;j++) {
						var hit = hits[j]; 
						if (Vector3.Distance (hit.point, clothes[i].transform.position) < 2){
							ci.newPosInClothes=i;
							found=true;
							break;
						}
					}
					if(found)break;
				}
			}
			// Green only if the block fits and mouse_in() is false; red only if a cell was found
			// but the block doesn't fit, so off-grid positions stay gray.
			if (canAddInPos(ci.sizeGlobal,ci.newPosInInv)&&!RPG_player.mouse_in()) bgSet((int)ci.sizeGlobal.x,(int)ci.sizeGlobal.y,ci.newPosInInv,"green");
			if (!canAddInPos(ci.sizeGlobal,ci.newPosInInv)&&ci.newPosInInv>0) bgSet((int)ci.sizeGlobal.x,(int)ci.sizeGlobal.y,ci.newPosInInv,"red");
			checkInCloth(ci.newPosInClothes,true);
		}
		if (Input.GetMouseButtonDown(0)&&(currentItem!=null)){
			// Priority: mouse_in() drops the item at the hero, else a matching slot equips it,
			// else a fitting cell stores it; otherwise it stays held.
			if (RPG_player.mouse_in()){
				currentItem.transform.parent=null;
				currentItem.transform.localScale=new Vector3(.7f,.7f,.7f);
				currentItem.transform.eulerAngles=new Vector3(0,0,-90);
				currentItem.transform.position=Hero.transform.position;
				ci.inInv=false;ci.inClothes=false;
				ci.drop();
				items.Remove(currentItem);
				currentItem=null;
			}else if (checkInCloth(ci.newPosInClothes,false)){
				clothes[ci.newPosInClothes].GetComponent<Cloth>().free=false;
				ci.add();
				ci.posInClothes=ci.newPosInClothes;ci.inClothes=true;
				currentItem.transform.position=clothes[ci.newPosInClothes].transform.position;
				currentItem.transform.position=currentItem.transform.position+ci.marginInvCloth;
				// wear records each clone and grafted bone in ci.delItems, which clearArr consumes
				// when the item is next picked up.
				wear(ci.clothItem,ci.clothType,Hero,ci.delItems);
				if(ci.bodyHide)hideShowBodyParts(ci.clothType,true);
				// Blocks another pickup for half a second.
				currentItem=null;takeTime=Time.time+.5f;
			}else if (canAddInPos(ci.sizeGlobal,ci.newPosInInv)){
				busySet((int)ci.sizeGlobal.x,(int)ci.sizeGlobal.y,ci.newPosInInv,true);
				ci.add();
				ci.posInInv=ci.newPosInInv;
				currentItem.transform.position=((GameObject)cells[ci.newPosInInv]).transform.position;
				currentItem.transform.position=currentItem.transform.position+ci.marginInv;
				ci.inClothes=false;
				currentItem=null;takeTime=Time.time+.5f;
			}
			clearAll();
		}
		if(takeTime<Time.time&&!canTake)canTake=true;
		if (Time.time>tmpTime){
			// i advances only for kept items, because RemoveAt shifts the next one into slot i.
			tmpTime=Time.time+.5f;var i=0;var sadd=0;var dadd=0;
			while(i<items.length){
				var itemObject=(GameObject)items[i];
				var item=itemObject.GetComponent<Item>();
				if (item.deleted){Destroy(itemObject,1);items.RemoveAt(i);clearAll();}else{
					if (item.inClothes){
						sadd=sadd + (int)item.strength;
						dadd=dadd + (int)item.defense;
					}
					i++;
				}
			}
			// Totals are assigned, not added, so an unequipped item stops counting at the next
			// pass.
			RPG_player.addStr=sadd;
			RPG_player.addDef=dadd;
			if (checkBodyParts) {
				for (var k=0;k<clothes.Length;k++) if (clothes[k].GetComponent<Cloth>().free)hideShowBodyParts(clothes[k].name,false);
				checkBodyParts=false;
			}
		}
	}

	/// <summary>
	/// canAdd finds the block and also marks it busy, so this only positions the object at
	/// cells[addPos] plus marginInv. If nothing fits, the item's drop() is called and it is not put
	/// into items.
	/// </summary>
	public static void addItem(object item){
		GameObject itemObject=(GameObject)item;
		if (canAdd(itemObject.GetComponent<Item>().sizeGlobal)){
			itemObject.transform.parent=invTransform;
			itemObject.transform.localScale=new Vector3(4,4,4);
			itemObject.transform.position=((GameObject)cells[addPos]).transform.position;
			itemObject.transform.position=itemObject.transform.position+itemObject.GetComponent<Item>().marginInv;
			itemObject.transform.eulerAngles=new Vector3(0,90,90);
			itemObject.GetComponent<Item>().inInv=true;
			itemObject.GetComponent<Item>().posInInv=addPos;
			itemObject.GetComponent<Item>().add();
			Cursor.getGlobal=false;
			items.Push(item);
		}else itemObject.GetComponent<Item>().drop();
	}

	/// <summary>
	/// Scans column 1 to 8, then row 1 to 8, for the first free cell whose sx by sy block stays
	/// inside the grid and is fully free. For a 2x3 item, column 7 and row 6 pass, since 7+2 and
	/// 6+3 are both under 10. On success the block is reserved through busySet.
	/// </summary>
	public static bool canAdd(object sz){
		float sx=sizeValue(sz,"x");
		float sy=sizeValue(sz,"y");
		var fits=true;
		for(var i=1;i<9;i++){
			for(var j=1;j<9;j++){
				CellIndex=j+(i-1)*10-(2*i-1)+1;
				if (CellIndex<cells.length&&((GameObject)cells[CellIndex]).GetComponent<Cell>().free&&(j+sy<10)&&(i+sx<10)){
					fits=true;addPos=CellIndex;
					for (var c=0;c<sx;c++) {
						for (var d=0;d<sy;d++) {
							CellIndex=GridToIndex(i+c,j+d);
							if(!((GameObject)cells[CellIndex]).GetComponent<Cell>().free)fits=false;
					}}
					if(fits){busySet((int)sx,(int)sy,addPos,true); return true;}
				}
			}
		}
		return(false);
	}

	/// <summary>
	/// Decodes pos into column and row: pos 20 gives column ceil(2.5)=3 and row round(20-24)+8=4,
	/// and GridToIndex(3,4) returns 20 again. Unlike canAdd, it reserves nothing; a pos of 0 or
	/// less returns false.
	/// </summary>
	public static bool canAddInPos(object sz,object pos){
		if(Convert.ToSingle(pos)>0){
			float sx=sizeValue(sz,"x");
			float sy=sizeValue(sz,"y");
			var fits=true;
			CellIndex=Convert.ToInt32(pos);
			var column=Mathf.Ceil(Convert.ToSingle(pos)/8f);
			var row=Mathf.Round(Convert.ToSingle(pos)-column*8)+8;
			if(((GameObject)cells[CellIndex]).GetComponent<Cell>().free && (row+sy<10) && (column+sx<10)) {
				fits=true;
				for (var c=0;c<sx;c++) {
					for (var d=0;d<sy;d++) {
						CellIndex=GridToIndex(column+c,row+d);
						if(CellIndex>0&&!((GameObject)cells[CellIndex]).GetComponent<Cell>().free)fits=false;
					}
				}
				if(fits){return true;}
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Returns true only for a slot above 0 that is free and whose name equals the held item's
	/// clothType, so currentItem must be set. A failing slot is tinted red whether or not highlight
	/// is set.
	/// </summary>
	public bool checkInCloth(object pos,object highlight){
		int index=Convert.ToInt32(pos);
		bool light=Convert.ToBoolean(highlight);
		if (index>0){
			var c=clothes[index].GetComponent<Cloth>();
			if (c.free&&(clothes[index].name==currentItem.GetComponent<Item>().clothType)){
				if(light)c.bg("green");
				return true;
			}
			c.bg("red");
			if (light)c.bg("red");
			return false;
		}
		return false;
	}

	/// <summary>
	/// Decodes pos as in canAddInPos and applies busy(typ) across the block; indices that
	/// GridToIndex returns as 0 are skipped.
	/// </summary>
	public static void busySet(int sx,int sy,int pos,bool typ){
		var column=Mathf.Ceil(pos/8f);
		var row=Mathf.Round(pos-column*8)+8;
		for(var i=0;i<sx;i++){
			for(var j=0;j<sy;j++){
				CellIndex=GridToIndex(column+i,row+j);
				if(CellIndex>0)((GameObject)cells[CellIndex]).GetComponent<Cell>().busy(typ);
			}
		}
	}

	public static void busySetCloth(int pos,bool typ){
		((GameObject)clothes_stat[pos]).GetComponent<Cloth>().busy(typ);
	}

	public static void bgSet(int sx,int sy,int pos,string typ){
		var column=Mathf.Ceil(pos/8f);
		var row=Mathf.Round(pos-column*8)+8;
		for(var i=0;i<sx;i++){
			for(var j=0;j<sy;j++){
				CellIndex=GridToIndex(column+i,row+j);
				if(CellIndex>0)((GameObject)cells[CellIndex]).GetComponent<Cell>().bg(typ);
			}
		}
	}

	public static void bgSetCloth(int pos,string typ){
		((GameObject)clothes_stat[pos]).GetComponent<Cloth>().bg(typ);
	}

	/// <summary>
	/// Only colors are reset; grid occupancy stays as it is.
	/// </summary>
	public void clearAll(){
		for(var i=1;i<cells.length;i++)((GameObject)cells[i]).GetComponent<Cell>().bg("gray");
		for(var i=1;i<clothes.Length;i++)clothes[i].GetComponent<Cloth>().bg("gray");
	}

	public void OnGUI()
	{

	}

	/// <summary>
	/// For the five body types, the clone is parented to the target, and each bone of its first
	/// skinned mesh that shares a name with a bone on the target's skinned meshes is handed to
	/// reset2. "LR" clones go to a hand with a zeroed local pose; any other type creates nothing.
	/// </summary>
	public void wear(object what,object cTyp,object onObj,object delArr){
		string clothType=cTyp as string;
		GameObject target=(GameObject)onObj;
		UnityScript.Lang.Array deleted=(UnityScript.Lang.Array)delArr;
		if (clothType=="Body"||clothType=="Gloves"||clothType=="Pants"||clothType=="Boots"||clothType=="Cap"){
			GameObject worn=(GameObject)Instantiate((UnityEngine.Object)what,target.transform.position,target.transform.rotation);
			deleted.Add(worn);worn.transform.localScale=Vector3.one;worn.transform.parent=target.transform;
			var sourceBones = worn.GetComponentInChildren<SkinnedMeshRenderer>().bones;
			var targetSkins = target.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (Transform bone in sourceBones) {
				foreach (SkinnedMeshRenderer skin in targetSkins) {
					foreach (Transform targetBone in skin.bones) {
						if (targetBone.name == bone.name) {
							reset2(bone,targetBone,delArr);
						}
					}
				}
			}
		} else if (clothType=="LR"){
			GameObject worn=(GameObject)Instantiate((UnityEngine.Object)what,target.transform.position,target.transform.rotation);
			deleted.Add(worn);worn.transform.localScale=Vector3.one;
			if (clothes[currentItem.GetComponent<Item>().newPosInClothes].transform.localPosition.x>0){
				worn.transform.parent=lHand.transform;
			} else {
				worn.transform.parent=rHand.transform;
			}
			worn.transform.localPosition=Vector3.zero;worn.transform.localRotation=Quaternion.identity;
		}
	}

	/// <summary>
	/// hide true uses Transparent/Diffuse and false uses Diffuse; names other than the five change
	/// nothing.
	/// </summary>
	public void hideShowBodyParts(object pname,object hide){
		string partName=pname as string;
		var shader=Shader.Find("Transparent/Diffuse");
		if (!Convert.ToBoolean(hide)) shader=Shader.Find("Diffuse"); else shader=Shader.Find("Transparent/Diffuse");
		if (partName=="Cap") objCap.renderer.material.shader=shader;
		if (partName=="Boots") objBoots.renderer.material.shader=shader;
		if (partName=="Pants") objPants.renderer.material.shader=shader;
		if (partName=="Gloves") objGloves.renderer.material.shader=shader;
		if (partName=="Body")  objBody.renderer.material.shader=shader;
	}

	/// <summary>
	/// Zeroes the local position and rotation of obj and of every descendant.
	/// </summary>
	private void reset (Transform obj) {
		obj.localPosition = Vector3.zero;
		obj.localRotation = Quaternion.identity;
		foreach (Transform child in obj) reset (child);
	}

	/// <summary>
	/// Records the bone in delArr and moves it under targetBone, then recurses into children whose
	/// names match the target bone's children.
	/// </summary>
	private void reset2 (Transform bone,Transform targetBone,object delArr) {
		((UnityScript.Lang.Array)delArr).Add(bone);bone.parent=targetBone;bone.position=targetBone.position;
		reset(bone);
		foreach (Transform targetChild in targetBone) {
			// The children are copied first because the recursive call reparents them while they
			// are being walked.
			foreach (Transform child in bone.Cast<Transform>().ToArray()) {
				if (child.name == targetChild.name) {
					reset2(child,targetChild,delArr);
				}
			}
		}
	}

	/// <summary>
	/// Pops until the list is empty, last recorded first. Skinned renderers go with
	/// DestroyImmediate, so the mesh vanishes this frame, while Destroy removes the object at the
	/// end of the frame.
	/// </summary>
	private void clearArr(UnityScript.Lang.Array Arr){
		while(Arr.length>0){
			var obj=Arr.Pop();
			Component[] skins = obj is GameObject
				? ((GameObject)obj).GetComponentsInChildren(typeof(SkinnedMeshRenderer))
				: ((Component)obj).GetComponentsInChildren(typeof(SkinnedMeshRenderer));
			foreach (SkinnedMeshRenderer skin in skins) DestroyImmediate(skin);
			var bone=obj as Transform;
			// a bone goes with its object; the namesake bones that other clothes hung on it stay on the skeleton
			if (bone!=null) foreach (Transform child in bone.Cast<Transform>().ToArray()) if (child.name==bone.name) child.parent=bone.parent;
			Destroy(bone!=null ? bone.gameObject : (UnityEngine.Object)obj);
		}
	}

	/// <summary>
	/// x is the column and y the row: (1,y) gives y, and x&gt;1 gives 8(x-1)+y, so (3,4) gives 20.
	/// Results outside 1 to 64, such as (9,1)=65, return 0.
	/// </summary>
	public static int GridToIndex(object i,object j){
		float x=Convert.ToSingle(i);
		float y=Convert.ToSingle(j);
		int index=0;
		if(x==1)index=Convert.ToInt32(x*y);
		if (x>1) index=Convert.ToInt32(8*(x-1)+y);
		if (index<65&&index>0)return index;
		return 0;
	}

	/// <summary>
	/// Reads the member named axis from sz by late binding, so any object with x and y members
	/// works.
	/// </summary>
	private static float sizeValue(object sz,string axis){
		return Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.GetProperty(sz,axis));
	}

	/// <summary>
	/// Time after which canTake may return to true.
	/// </summary>
	private float takeTime = 0.0f;
	/// <summary>
	/// Time of the next bookkeeping pass.
	/// </summary>
	private float tmpTime = 0.0f;
}
