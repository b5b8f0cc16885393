/*
 * Holds attachment transforms for hand weapons, quiver, shield, bracer and bow, plus a list of
 * wargear model objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class weaponpoints : MonoBehaviour {

	public Transform Righthandweapon;
	public Transform Lefthandweapon;
	public Transform Quiver;
	public Transform Shield;
	public Transform Bracer;
	public Transform Bow;
	public List<GameObject> wargearmodels = new List<GameObject>();
	
}
