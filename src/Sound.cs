using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]

public class Sound : MonoBehaviour {
	public static int onePlayGlobal=0;
	public AudioClip Forest_snd;
	public AudioClip Spider_snd;
	private float timea=10;

	public void Update () {
		timea+=Time.deltaTime;
		if(timea>10){
			timea=0;
			audio.clip=Forest_snd;
			audio.Play();
		}
		
			
	} //END FUNCTION Update
	
	public void play(){
	}

} //END CLASS Sound
