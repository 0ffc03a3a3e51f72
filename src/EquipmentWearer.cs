using System;
using System.Linq;
using UnityEngine;
using Boo.Lang.Runtime;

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

		var showObj=worn.GetComponentInChildren<SkinnedMeshRenderer>();
		var objFromCharsc=target.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (var bone in showObj.bones)
			foreach(var bch in objFromCharsc)
				foreach(var bned in bch.bones)
					if(bned.name==bone.name){
						reset2(bone,bned);
					}
	}//end FUNCTION wear

	private void reset(Transform obj)
	{
	    obj.localPosition = Vector3.zero;
    	obj.localRotation = Quaternion.identity;
	    foreach(Transform transform in obj){
	        reset(transform); 
	    }
	}//end FUNCTION reset

	private void reset2(Transform obj1, Transform obj2)
	{
    	obj1.parent=obj2;
    	obj1.position=obj2.position;
	    reset(obj1);
	    foreach(Transform transform in obj2){
	        foreach(Transform transform2 in obj1.Cast<Transform>().ToArray()){
				if(transform2.name==transform.name){
	        		reset2(transform2,transform); 
	        	}
	        }
	    }
	}//end FUNCTION reset

	public void Update () {
		TargetObject.transform.Rotate(0, 0, 150 * Time.deltaTime);
	} //END FUNCTION Update

} //END CLASS EquipmentWearer
