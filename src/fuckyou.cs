/*
 * Prints a line at Awake, Start and on destruction, which traces the order Unity calls them.
 */
using UnityEngine;
using PathologicalGames;
public class fuckyou : MonoBehaviour {

	
	void Start () {
		print ("start");
	}

	void Awake() {
		print ("awake");
	}
	void OnDestroy() {
		print ("was destroyed");
	}
	void Update () {

	}
}
