/*
 * Builds a lookup table of Russian display text keyed by integer id, shared through one static
 * array so any code can read labels, item names and monster names by number. The table is empty
 * until Main runs on some instance. Ids are grouped in ranges (0–16 interface, 20s consumables,
 * 40s weapons, 50s gems, 70s amulets and rings, 79–98 and 200–209 armour, 100s monsters, 500
 * messages), and the gaps between them stay unassigned.
 */
using UnityEngine;

[System.Serializable]
public class GameText : MonoBehaviour {
	/// <summary>
	/// Static, so every GameText instance and every reader shares one table; running Main again
	/// overwrites the same ids with the same strings.
	/// </summary>
	public static UnityScript.Lang.Array arrGlobal = new UnityScript.Lang.Array();

	/// <summary>
	/// Assigns entries out of numeric order, for example 500 before 20, so the table's contents
	/// depend only on the ids used, not on the order of assignment.
	/// </summary>
	public void Main () {
		arrGlobal[0]="Демо 1 - Lorencia";
		arrGlobal[1]="Настройки";
		arrGlobal[2]="Помощь";
		arrGlobal[3]="Инвентарь";
		arrGlobal[4]="Характеристики";
		arrGlobal[5]="Уровень";
		arrGlobal[6]="Жизнь";
		arrGlobal[7]="Мана";
		arrGlobal[8]="Опыт";
		
		arrGlobal[9]="Урон";
		arrGlobal[10]="Защита";
		arrGlobal[11]="Скорость";
		
		arrGlobal[12]="Загрузка...";
			
		arrGlobal[13]="Выйти";
		
		arrGlobal[14]="Полноэкранный режим";
		
		arrGlobal[15]="В главное меню";
		
		arrGlobal[16]="Демо 2 - Все вещи";	
		
		//Сообщения
		arrGlobal[500] = "Промах";
		
		//Расходники
		arrGlobal[20] = "Целебное снадобье";
		arrGlobal[21] = "Яблоко";
		
		// Оружие
		arrGlobal[40] = "Топор";
		arrGlobal[41] = "Двойной топор";
		arrGlobal[42] = "Тройной топор";
		
		arrGlobal[43] = "Кинжал";
		arrGlobal[44] = "Ледяной меч";
		arrGlobal[45] = "Двойной световой меч";
		arrGlobal[46] = "Нож";
		
		// Костюмы
		arrGlobal[79] = "Штаны Феникса";
		arrGlobal[80] = "Броня Феникса";
		arrGlobal[81] = "Ботинки Феникса";
		arrGlobal[82] = "Шлем Феникса";
		arrGlobal[83] = "Перчатки Феникса";
		
		arrGlobal[84] = "Бронзовая броня";
		arrGlobal[85] = "Бронзовые ботинки";
		arrGlobal[86] = "Бронзовый шлем";
		arrGlobal[87] = "Бронзовые перчатки";
		arrGlobal[88] = "Бронзовые штаны";
		
		arrGlobal[89] = "Кожаная броня";
		arrGlobal[90] = "Кожаные ботинки";
		arrGlobal[91] = "Кожаный шлем";
		arrGlobal[92] = "Кожаные перчатки";
		arrGlobal[93] = "Кожаные штаны";	
		
		arrGlobal[94] = "Чешуйчатая броня";
		arrGlobal[95] = "Чешуйчатые ботинки";
		arrGlobal[96] = "Чешуйчатый шлем";
		arrGlobal[97] = "Чешуйчатые перчатки";
		arrGlobal[98] = "Чешуйчатые штаны";
		
		
		// Armour continues here at 200 because ids 99 to 106 hold monsters.
		arrGlobal[200] = "Медная броня";
		arrGlobal[201] = "Медные ботинки";
		arrGlobal[202] = "Медный шлем";
		arrGlobal[203] = "Медные перчатки";
		arrGlobal[204] = "Медные штаны";
		
		arrGlobal[205] = "Листовая броня";
		arrGlobal[206] = "Листовые ботинки";
		arrGlobal[207] = "Листовый шлем";
		arrGlobal[208] = "Листовые перчатки";
		arrGlobal[209] = "Листовые штаны";
		
		// Драгоценности
		arrGlobal[50] = "Рубин";
		arrGlobal[51] = "Сапфир";
		arrGlobal[52] = "Корунд";
		arrGlobal[53] = "Топаз";
		arrGlobal[54] = "Опал";
		arrGlobal[55] = "Берилл";
		
		// Амулеты
		arrGlobal[70] = "Амулет воды";
		arrGlobal[71] = "Амулет земли";
		
		//Кольца
		arrGlobal[75] = "Кольцо огня";
		arrGlobal[76] = "Кольцо льда";	
		
		// Монстры
		arrGlobal[100] = "Паучек";
		arrGlobal[101] = "Маленький дракон";
		arrGlobal[102] = "Бык убийца";
		arrGlobal[103] = "Адская собака";
		arrGlobal[104] = "Ларв";
		// Ids 100 and 105 map to the same name, so the text alone cannot identify which monster id
		// it came from.
		arrGlobal[105] = "Паучек";
		arrGlobal[106] = "Убийца";
		
	}
}
