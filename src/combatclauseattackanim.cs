using UnityEngine;

// this is for atatck animaiton beahvious during combat.

public class combatclauseattackanim:combatclause {
	// this will turn teh character and play an attack animation, used for meele and ranged attacks;
	public int iattackanim;
	public float frotatetweak;

	/// <summary>
	/// Only turns the attacker to face its current attack target. iattackanim and frotatetweak are
	/// not read here.
	/// </summary>
	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		charactercombatmovement ccm = attacker.GetComponent <charactercombatmovement>();
		ccm.turntoface (attacker.combatscript.tattacktarget, 0f);
	}
}
