/*
 * Shared settings for combat particle objects: a target point, the combat master, a reaction delay
 * and a lifetime.
 */
using UnityEngine;

public class destroycombatparticle : MonoBehaviour 
{
	public Vector3 vtarget;
	public combatmaster combatscript;
	public float freactiontime;
	public float ftrashtime;
}
