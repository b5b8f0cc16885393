/*
 * Objective event that, when fired, replaces the first booster on this object's combat sheet with
 * newbooster and plays the event's bark.
 */
using UnityEngine;

public class objectivechangebooster : objectiveevent
{
	private charactercombatsheet thiscombatsheet;
	
	public combatbooster newbooster;
	
	void Awake ()
	{
		thiscombatsheet = GetComponent<charactercombatsheet>();
	}
	
	public override void objectiveeventgo ()
	{
		thiscombatsheet.boosters[0] = newbooster;
		thiscombatsheet.combatbarkobjective(barkercode);
	}
}
