/*
 * Describes a bane or boon as a ScriptableObject asset. It holds display data, a particle, a
 * duration and lists that link it to other banes. When the asset is enabled, it fills in a missing
 * display name and marks itself revealed.
 */
using UnityEngine;
using System.Collections.Generic; 
using UnityEngine.UI;
public class banedata : ScriptableObject
{
	public Texture tbanepic;
	/// <summary>
	/// Hidden in the inspector because OnEnable overwrites it.
	/// </summary>
	[HideInInspector]
	public bool bisrevealed;
	public string sbanedescription;
	public string sbaneflav;
	public string sbanename;
	public bool bisBoon;

	public GameObject BaneParticle;
	public float fbaneparticlespawndelay;
	public List <banedata> resistantbanes = new List <banedata>();
	public List <banedata> removedbanes = new List <banedata>();
	public List <banedata> upgradingbanes = new List <banedata>();
	public List <banedata> upgradebanes = new List <banedata>();
	public List <banedata> resistedbanes = new List <banedata>();
	public List <banedata> removingbanes = new List <banedata>();
	public List <banedata> upgradedbanes = new List <banedata>();
	public List <banedata> upgradeablebanes = new List <banedata>();
	public int iduration = 99;

	void OnEnable()
	{
		// An empty sbanename falls back to the asset's name, so a display name is always there
		// after enabling.
		if(sbanename == string.Empty)
		{
			sbanename = name;
		}
		// Runs on every enable, so any unrevealed state set earlier is lost when the asset loads
		// again.
		bisrevealed = true;
	}
}
