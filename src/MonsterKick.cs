/*
 * Trigger listener: while a collider named Player is inside, it sets war and stores that object,
 * unless the player is dead. Exit clears both.
 */
using UnityEngine;

[System.Serializable]
public class MonsterKick : MonoBehaviour
{
public bool war = false;
public GameObject enemy;

public void Update () {

}

public static void test()
{
	print("test");
}

public void OnTriggerEnter(Collider other)
{
	if(other.name == "Player"  && RPG_player.isDied != true)
	{
		war = true;
		enemy = other.gameObject;
	}
}

public void OnTriggerExit(Collider other)
{
	if(other.name == "Player")
	{
		war = false;
		enemy = null;
	}
}
}
