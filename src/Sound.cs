/*
 * Replays Forest_snd on this object's AudioSource every 10 seconds; timer starts at 10, so the
 * clip plays on the first frame.
 */
using System;
using UnityEngine;

[Serializable]

public class Sound : MonoBehaviour {
	public static int onePlayGlobal=0;
	public AudioClip Forest_snd;
	public AudioClip Spider_snd;
	private float timer=10;

	public void Update () {
		timer+=Time.deltaTime;
		if(timer>10){
			timer=0;
			audio.clip=Forest_snd;
			audio.Play();
		}
		
			
	} //END FUNCTION Update
	
	public void play(){
	}

} //END CLASS Sound
