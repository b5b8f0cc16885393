/*
 * Objective event that, when fired, runs its bane clause with this object's combat sheet and the
 * combat's current combatant, passing Any for both clause type and phase.
 */
using UnityEngine;

public class objectiveinflictbane : objectiveevent
{
	private charactercombatsheet thiscombatsheet;
	
	public combatclauseaddbane thisbaneclause;
	
	void Awake ()
	{
		thiscombatsheet = GetComponent<charactercombatsheet>();
	}
	
	public override void objectiveeventgo ()
	{
		thisbaneclause.checkclause(ClauseTypes.Any, thiscombatsheet, thiscombatsheet.combatscript.currentcombatant, Combatphase.Any);
	}
}
