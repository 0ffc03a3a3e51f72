/*
 * Makes a potion consumable. A right-button release on it while it is in the inventory and nothing
 * is carried plays a sound and heals Player by healthNum through RPG_player.doctor. Item.del then
 * hides it and frees its cells.
 */
using System;
using UnityEngine;
[Serializable]
public class Potion : MonoBehaviour
{
    public AudioClip potSound;

    public int healthNum;

    private GameObject player;

    private Item script;

    public void Start()
    {
        player = GameObject.Find("Player");
        script = (Item)GetComponentInChildren(typeof(Item));
    }

    public void Update()
    {
    }

    public void OnMouseOver()
    {
        if (script.inInv && Input.GetMouseButtonUp(1) && Inventory3D.currentItem == null)
        {
            audio.PlayOneShot(potSound);
            ((RPG_player)player.GetComponent("RPG_player")).doctor(healthNum);
            script.del();
        }
    }
}
