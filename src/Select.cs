using System;
using UnityEngine;

[Serializable]
public class Select : MonoBehaviour {
		private float load_time=5;
		private float stay_time=0;

	public void Update () {
		stay_time+=Time.deltaTime;
		if(stay_time>load_time){
			Application.LoadLevel("Lorencia");
		}//END IF >load_time
	} //END FUNCTION UPDATE

} //END CLASS Select
