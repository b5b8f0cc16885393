/*
 * Prints the checked flag and then this game object each time OnActivate runs.
 */
using UnityEngine;

public class heloo : MonoBehaviour {

	void OnActivate (bool bchecked) {
		print (bchecked);
		print (gameObject);
	}
}
