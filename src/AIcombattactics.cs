/*
 * Inspector data for combat AI: an opening move and an opening attack, each with a used flag, plus
 * an escape value and an escape cell.
 */
using UnityEngine;

public class AIcombattactics : MonoBehaviour 
{
	public combatmove openingmove;
	[HideInInspector]
	public bool bopeningmoveused;
	public combatattack openingattack;
	[HideInInspector]
	public bool bopeningattackused;

	public int iescapehp;
	public gridcellscript escapepoint;
}
