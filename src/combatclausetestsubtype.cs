using UnityEngine;

// INHERITED FROM		combatclause
// DERIVED FROM			N/A

public class combatclausetestsubtype : combatclause {

	// ============================ VARIABLES =============================

	public string sshabadu;
	// ============================ PUBLIC FUNCTIONS =============================
	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase,
		ClauseTypes type)
	{
		
	}

}
