/*
 * Objective event that, when fired, sets the AI's escape hit-point threshold on this object and
 * then plays the event's bark.
 */
using UnityEngine;

public class objectiveflee : objectiveevent // let enemies flee
{
	private charactercombatsheet thiscombatsheet;
	private AIcombattactics thesetactics;
	
	/// <summary>
	/// Written into iescapehp on the sibling AIcombattactics when the event fires.
	/// </summary>
	public int NewThreshhold; // New escape threshhold
	
	void Awake ()
	{
		thesetactics = GetComponent<AIcombattactics>();
		thiscombatsheet = GetComponent<charactercombatsheet>();
	}
	
	public override void objectiveeventgo ()
	{
		thesetactics.iescapehp = NewThreshhold;
		thiscombatsheet.combatbarkobjective(barkercode);
	}
}
