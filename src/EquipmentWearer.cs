/*
 * Clones the boots and armor prefabs at TargetObject's position and rotation, then binds each
 * clone's skinned bones onto the same-named bones of TargetObject's skinned meshes so the gear
 * follows that skeleton. Start wears both pieces once. wear does the cloning and name matching,
 * and reset2 walks each matched bone tree, reparenting the children and zeroing their local
 * offsets through reset.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]

public class EquipmentWearer : MonoBehaviour {
	public GameObject boots;
	public GameObject armor;
	public GameObject TargetObject;

	public void Start () { 
		wear(boots,TargetObject);
		wear(armor,TargetObject);
	}//end FUNCTION Start

	public void wear(object what, object onObj){
		GameObject target=(GameObject)onObj;
		GameObject worn=(GameObject)Instantiate((UnityEngine.Object)what,target.transform.position,target.transform.rotation);
		worn.transform.localScale=Vector3.one;
		worn.transform.parent=transform.gameObject.transform;

		var wornSkin=worn.GetComponentInChildren<SkinnedMeshRenderer>();
		var targetSkins=target.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (var bone in wornSkin.bones)
			foreach(var skin in targetSkins)
				foreach(var targetBone in skin.bones)
					if(targetBone.name==bone.name){
						reset2(bone,targetBone);
					}
	}//end FUNCTION wear

	private void reset(Transform obj)
	{
	    obj.localPosition = Vector3.zero;
    	obj.localRotation = Quaternion.identity;
	    foreach(Transform child in obj){
	        reset(child); 
	    }
	}//end FUNCTION reset

	private void reset2(Transform bone, Transform targetBone)
	{
    	bone.parent=targetBone;
    	bone.position=targetBone.position;
	    reset(bone);
	    foreach(Transform targetChild in targetBone){
	        // Children are copied to an array first, because reset2 reparents them and would
	        // otherwise change bone's child list while it is being walked.
	        foreach(Transform child in bone.Cast<Transform>().ToArray()){
				if(child.name==targetChild.name){
	        		reset2(child,targetChild); 
	        	}
	        }
	    }
	}//end FUNCTION reset2

	public void Update () {
		TargetObject.transform.Rotate(0, 0, 150 * Time.deltaTime);
	} //END FUNCTION Update

} //END CLASS EquipmentWearer
