/*
 * Shifts the target's aggro by istealthpenalty when a bane is added and reverses the shift when it
 * is removed. clauseinfo describes the change as a drop or a rise in stealth.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ModStealth", menuName = "OnePath/Clauses/StatMods/ModStealth", order = 1)]
public class combatclausemodstealth:combatclause {
	/// <summary>
	/// Defaults to -1, so an unchanged asset passes -1 to modaggro when the bane is added.
	/// </summary>
	public int istealthpenalty = -1;

	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		if (type == ClauseTypes.AddBane){target.modaggro (istealthpenalty);}
		if (type == ClauseTypes.RemoveBane){target.modaggro (- istealthpenalty);}
	}
	public override string clauseinfo(){
		string inforeturn = "Reduce stealth by ";
		if (istealthpenalty > 0){inforeturn = "Increase stealth by ";}
		inforeturn = inforeturn + istealthpenalty;
		return inforeturn;
	}

}
