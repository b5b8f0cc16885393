/*
 * Turns on the assigned talk object whenever any trigger or collision enters this object, and
 * prints the entering object each time.
 */
using UnityEngine;

public class entertalk : MonoBehaviour {
	public GameObject talkobject;

	private void OnTriggerEnter(Collider other) {
		print("TRIGGER ENTERED BY THIS: " + other.gameObject);
		talkobject.SetActive(true);
	}
	private void OnCollisionEnter(Collision collision) {
		print("COLLISION ENTERED BY THIS: " + collision.gameObject);
		talkobject.SetActive(true);
	}
}
