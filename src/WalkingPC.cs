/*
 * Stores one selection button reference; its Start and Update do nothing.
 */
using UnityEngine;

public class walkingpc : MonoBehaviour {

	public GameObject opcselectbutton;
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
