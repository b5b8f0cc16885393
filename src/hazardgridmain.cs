/*
 * Holds a reference to the adventure GUI script; Start and Update have empty bodies.
 */
using UnityEngine;

public class hazardgridmain : MonoBehaviour {
	public adventureguimain guiscript;

	void Start () {
	
	}

	void Update () {
	
	}
}
