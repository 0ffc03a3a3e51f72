/*
 * At start, plays every animation state here at one-fifth speed.
 */
using UnityEngine;

[System.Serializable]
public class AnimSlow : MonoBehaviour {

	public void Start () {
		foreach (AnimationState state in animation) {
			state.speed = 0.2f;
	}
}}
