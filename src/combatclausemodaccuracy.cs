/*
 * Adds iaccuracymod to the target's accuracy when a bane is added and subtracts it when the bane
 * is removed, so a matching pair of calls cancels out.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ModAccuracy", menuName = "OnePath/Clauses/StatMods/ModAccuracy", order = 2)]
public class combatclausemodaccuracy:combatclause {
	public int iaccuracymod;

	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		if (type == ClauseTypes.AddBane){target.modaccuracy (iaccuracymod);}
		if (type == ClauseTypes.RemoveBane){target.modaccuracy ( - iaccuracymod);}
	}

	public override string clauseinfo(){
		// A zero value reads as "Reduce accuracy by 0".
		string inforeturn = "Reduce accuracy by ";
		if (iaccuracymod > 0){inforeturn = "Increase accuracy by ";}
		inforeturn = inforeturn + iaccuracymod;
		return inforeturn;
	}

}
