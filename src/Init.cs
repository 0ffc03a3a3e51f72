/*
 * Empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;

[System.Serializable]
public class Init : MonoBehaviour {

public void Start () {}
public void Update () {}
}
