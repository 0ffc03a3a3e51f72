/*
 * Prints the name of whatever enters this object's trigger or collides with its collider.
 */
using System;
using UnityEngine;

[Serializable]

public class CollisionLogger : MonoBehaviour {
	public void OnTriggerEnter(Collider other) {
		print(other.name);
	}
	
	public void OnCollisionEnter(Collision collision) {
  		print(collision.gameObject.name);
	}

} //END CLASS CollisionLogger
