/*
 * Holds the game's display text in one static array indexed by numeric text id, filled by Main.
 * Ids are grouped and sparse, so the gaps between groups stay unset, and because the array is
 * static every instance shares and rewrites the same entries.
 */
using System;
using UnityEngine;

[Serializable]

public class StringTable : MonoBehaviour {

	/// <summary>
	/// Being static, this is one shared table however many StringTable components exist.
	/// </summary>
	public static UnityScript.Lang.Array arrGlobal=new UnityScript.Lang.Array();
	/// <summary>
	/// Ids 0 to 16 are menu and interface labels, and 500 is the miss text.
	/// </summary>
	public void Main () {
		/*menu + settings*/
		arrGlobal[0]="Demo 1 - Lorencia";
		arrGlobal[1]="Settings";
		arrGlobal[2]="Help";
		arrGlobal[3]="Inventory";
		arrGlobal[4]="Characteristics";
		arrGlobal[5]="Level";
		arrGlobal[6]="Life";
		arrGlobal[7]="Mana";
		arrGlobal[8]="Experience";
		arrGlobal[9]="Damage";
		arrGlobal[10]="Defense";
		arrGlobal[11]="Speed";
		arrGlobal[12]="Loading ...";
		arrGlobal[13]="Exit";
		arrGlobal[14]="Fullscreen mode";
		arrGlobal[15]="Main menu";
		arrGlobal[16]="Demo 2 - All things";

		/*Global*/
		arrGlobal[500]="Miss";

		/*potions*/
		arrGlobal[20]="Health potion";
		arrGlobal[21]="Apple";

		/*weapon*/
		arrGlobal[40]="Axe";
		arrGlobal[41]="Double axe";
		arrGlobal[42]="Triple axe";
		arrGlobal[43]="Dagger";
		arrGlobal[44]="Ice Sword";
		arrGlobal[45]="Double lightsaber";
		arrGlobal[46]="Knife";
		
		/*wweapon*/
		arrGlobal[79]="Phoenix Pants";
		// Wearable sets take five consecutive ids each, 79 to 98 and 200 to 209, and the piece
		// order differs between sets, so each piece is looked up by its exact id.
		arrGlobal[80]="Phoenix Armor";
		arrGlobal[81]="Phoenix Boots";
		arrGlobal[82]="Phoenix Helm";
		arrGlobal[83]="Phoenix Gloves";

		arrGlobal[84]="Bronze Armor";
		arrGlobal[85]="Bronze Boots";
		arrGlobal[86]="Bronze Helm";
		arrGlobal[87]="Bronze Gloves";
		arrGlobal[88]="Bronze Pants";
		
		arrGlobal[89]="Leather Armor";
		arrGlobal[90]="Leather Boots";
		arrGlobal[91]="Leather Helm";
		arrGlobal[92]="Leather Gloves";
		arrGlobal[93]="Leather Pants";
		
		arrGlobal[94]="Scale Armor";
		arrGlobal[95]="Scale Boots";
		arrGlobal[96]="Scale Helmet";
		arrGlobal[97]="Scale gloves";
		arrGlobal[98]="Scale Pants";

		arrGlobal[200]="Brass Armor";
		arrGlobal[201]="Brass Boots";
		arrGlobal[202]="Brass Helm";
		arrGlobal[203]="Brass Gloves";
		arrGlobal[204]="Brass Pants";
		
		arrGlobal[205]="Plate Armor";
		arrGlobal[206]="Plate Boots";
		arrGlobal[207]="Plate Helm";
		arrGlobal[208]="Plate Gloves";
		arrGlobal[209]="Plate Pants";

		/*gems*/
		arrGlobal[50]="Rubin";
		// Gems use 50 to 55, amulets 70 and 71, and rings 75 and 76.
		arrGlobal[51]="Sapphire";
		arrGlobal[52]="Corundum";
		arrGlobal[53]="Topaz";
		arrGlobal[54]="Opal";
		arrGlobal[55]="Beryl";
		arrGlobal[70]="Amulet of water";
		arrGlobal[71]="Amulet of the earth";
		arrGlobal[75]="Ring of Fire";
		arrGlobal[76]="Ring of Ice";

		/*monsters*/
		arrGlobal[100]="Spider";
		// Monster names use 100 to 106; 100 and 105 both read Spider, so a name does not point
		// back to one id.
		arrGlobal[101]="Little Dragon";
		arrGlobal[102]="Bull Fighter";
		arrGlobal[103]="Huond";
		arrGlobal[104]="Larve";
		arrGlobal[105]="Spider";
		arrGlobal[106]="Assasin";
		
	} //END FUNCTION Main
	
} //END CLASS StringTable
