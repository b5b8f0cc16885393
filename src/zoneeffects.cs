/*
 * Holds sound and particle objects plus seven zone stat values for a zone; Start and Update are
 * empty.
 */
using UnityEngine;

public class zoneeffects : MonoBehaviour {

	public GameObject ozonesound;
	public GameObject ozoneparticle;
	public GameObject ozonesingleparticle;
	
	public int[] izonestats = new int[7];

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
