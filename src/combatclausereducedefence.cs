using UnityEngine;

// INHERITED FROM		combatclause
// DERIVED FROM			N/A

public class combatclausereducedefence : combatclause
{
   
	// ============================ VARIABLES =============================
	public int idefencepenalty = -1; 
	// ============================ PUBLIC FUNCTIONS =============================
	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase,
		ClauseTypes type)
	{
	}


}
