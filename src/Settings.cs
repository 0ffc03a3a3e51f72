using System;
using UnityEngine;

[Serializable]

public class Settings : MonoBehaviour {

	public void Update () {
		if( Input.GetKeyUp( KeyCode.Escape ) ) {
			Screen.fullScreen = false;
		}//END ESCAPE FUNCTION
	} //END FUNCTION Update

} //END CLASS Settings
