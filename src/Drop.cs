/*
 * Spawns a random clothing item one second after a request. The static item call stores strength
 * and position and arms a timer, so a second call before it fires replaces the first. Update on a
 * scene instance then calls dropi, which picks a prefab list by strength band.
 */
using UnityEngine;

[System.Serializable]
public class Drop : MonoBehaviour {

public static bool drop = false;
public static Vector3 toPos = Vector3.zero;
public static double str = 0;
public static float dropTime = 0;

public GameObject[] clothes5;
public GameObject[] clothes10;
public GameObject[] clothes20;
public GameObject[] clothes100;
public GameObject[] clothesAll;
private GameObject prefab;

public void Update () {
	if (drop && Time.time>dropTime) {
		dropi(str, toPos);
		dropTime = 0;
		drop  = false;
	}
}
	
public static void item (double strength, Vector3 trans) {
	str = strength;
	toPos = trans;
	dropTime = Time.time + 1;
	drop = true;
}

public void dropi(double strength, Vector3 trans) {
	
	int index;
	if (strength>0 && strength<6) {
		index = Random.Range(0, clothes5.Length);
		prefab = clothes5[index];
	}
				
	if (strength>5 && strength<11) {
		index = Random.Range(0, clothes10.Length);
		prefab = clothes10[index];
	}
				
	if (strength>10 && strength<21) {
		index = Random.Range(0, clothes20.Length);
		prefab = clothes20[index];
	}
	
	if (strength>20) {
		index = Random.Range(0, clothes100.Length);
		prefab = clothes100[index];
	}
	
	// Integer Random.Range excludes its upper bound, so roll is 0–9 and hits 2 one time in ten,
	// swapping in any prefab from clothesAll.
	int roll = Random.Range(0,10);
	if (roll == 2) {
		index = Random.Range(0, clothesAll.Length);
		prefab = clothesAll[index];
	}
	
	GameObject instantiated = (GameObject)Object.Instantiate(prefab, trans, Quaternion.identity);
	instantiated.GetComponent<Item>().drop();
}}
