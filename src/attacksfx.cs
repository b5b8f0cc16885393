/*
 * Holds the visual setup of an attack as a ScriptableObject asset. It has one animation, two
 * particle prefabs, and three groups of arrays for primary, secondary and boon hits, each with hit
 * FX, hit type, timing and animation or reaction.
 */
using UnityEngine;
using UnityEngine.UI;
[CreateAssetMenuAttribute(fileName = "AttackFX", menuName = "OnePath/FX/AttackFX", order = 1)]
public class attacksfx : ScriptableObject {
	 
	public int iattackanimation;
	public float frotationoffset;
	public GameObject oattackparticle;
	public GameObject oattackboom;
	/// <summary>
	/// Each of the four arrays in each group starts with one entry. Code reading them by the same
	/// index needs them to stay the same length.
	/// </summary>
	public attackhitfx[] primaryhitfx =  new attackhitfx[1];
	public AttackHitTypes[] primaryyhittype = new AttackHitTypes[1];
	public float[] fprimaryhittime = new float[1];
	public int[] iprimaryhitanimation = new int[1];

	public attackhitfx[] secondaryhitfx =  new attackhitfx[1];
	public AttackHitTypes[] secondaryhittype = new AttackHitTypes[1];
	public float[] fsecondaryhittime = new float[1];
	public int[] isecondaryhitanimation = new int[1];

	public attackhitfx[] boonhitfx =  new attackhitfx[1];
	public AttackHitTypes[] boonhittype = new AttackHitTypes[1];
	public float[] fboontime = new float[1];
	public int[] iboonreaction = new int[1];


	/// <summary>
	/// Starts empty, unlike the other arrays.
	/// </summary>
	public bool[] bFMhit = new bool[0]; 

}
