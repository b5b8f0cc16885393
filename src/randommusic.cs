/*
 * Plays a randomly chosen song at start.
 */
using UnityEngine;

public class randommusic : MonoBehaviour {
	public AudioClip[] asongs = new AudioClip[10];
	// Use this for initialization
	void Start () {
		AudioSource thisaudio = gameObject.GetComponent<AudioSource>();
		// Integer Random.Range excludes its maximum, giving an index from 1 to 9.
		thisaudio.clip = asongs[Random.Range(1,10)];
		thisaudio.Play ();
	}
}
