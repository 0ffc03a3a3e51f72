using UnityEngine;
using UnityScript.Lang;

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
private GameObject arr;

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
	
	int vals;
	if (strength>0 && strength<6) {
		vals = Random.Range(0, clothes5.Length);
		arr = clothes5[vals];
	}
				
	if (strength>5 && strength<11) {
		vals = Random.Range(0, clothes10.Length);
		arr = clothes10[vals];
	}
				
	if (strength>10 && strength<21) {
		vals = Random.Range(0, clothes20.Length);
		arr = clothes20[vals];
	}
	
	if (strength>20) {
		vals = Random.Range(0, clothes100.Length);
		arr = clothes100[vals];
	}
	
	int valsAll = Random.Range(0,10);
	if (valsAll == 2) {
		vals = Random.Range(0, clothesAll.Length);
		arr = clothesAll[vals];
	}
	
	GameObject instantiated = (GameObject)Object.Instantiate(arr, trans, Quaternion.identity);
	instantiated.GetComponent<Item>().drop();
}}
