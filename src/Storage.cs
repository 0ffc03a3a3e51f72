/*
 * While the mouse is over this object, sets Cursor.getGlobal and gives every material of Obj an
 * outline shader; on exit it clears the flag and restores Diffuse.
 */
using System;
using UnityEngine;

[Serializable]

public class Storage : MonoBehaviour {
	public GameObject Obj;

	public void Start () {
	}

	public void OnMouseOver()
	{	
		Cursor.getGlobal=true;
		foreach(Material mat in Obj.renderer.materials) {
			mat.shader=Shader.Find("Toon/Basic Outline");
		}
	}

	public void OnMouseExit()
	{
		Cursor.getGlobal=false;
		foreach(Material mat in Obj.renderer.materials) {
			mat.shader=Shader.Find("Diffuse");
		}
	}


} //END CLASS Storage
