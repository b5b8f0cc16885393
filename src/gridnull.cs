/*
 * Hides this object's renderer on Start and leaves the object itself active.
 */
using UnityEngine;

public class gridnull : MonoBehaviour {
	
	public gridnull() {
	}
	
	private void Start() {
		GetComponent<Renderer>().enabled = false;
	}
}
