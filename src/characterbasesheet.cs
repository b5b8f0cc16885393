/*
 * Tracks up to five banes with their durations and counts, and spawns particle effects on the
 * character.
 */
using UnityEngine;
public class characterbasesheet : MonoBehaviour {

	public int ibanecount =  0;
	public int ibadbanecount = 0;
	public int igoodbooncount = 0;
	public banedata[] banelist = new banedata[5];
	public int[] ibanedurations = new int[5]; 

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void spawnparticle(GameObject oparticletospawn, float fdelay){
		Vector3 spawnposition = transform.position;
		// Spawns one unit above the character's position, with the character's rotation.
		spawnposition.y += 1;
		GameObject spawnedGameObject = Instantiate (oparticletospawn,spawnposition, transform.rotation);
		// Parenting makes the particle follow the character. Setting transform.parent keeps the
		// spawned object's world position.
		spawnedGameObject.transform.parent =  this.transform;
	}



}
