/*
 * Holds inspector data for one attack routine with no logic of its own: four animation ids,
 * fourteen timing values, five audio clips and five particle prefabs.
 */
using UnityEngine;
using UnityEngine.UI;
public class attackroutine : MonoBehaviour {
	public int[] iattackanimations = new int[4];
	public float[] ftimingtweaks = new float[14];
	public AudioClip aattackshout;
	public AudioClip aattackbase;
	public AudioClip ahitnoise;
	public AudioClip ahitshout;
	public AudioClip abuffsound;
//fx
	public GameObject oparticleweaponaura;
	public GameObject oparticleprojectile;
	public GameObject oparticleblast;
	public GameObject oparticleimpact;
	public GameObject oparticlebuff;
}
