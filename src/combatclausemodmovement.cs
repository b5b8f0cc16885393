/*
 * Adds movementmod to the target's movement on AddBane and subtracts it on RemoveBane. Any other
 * clause type changes nothing.
 */
using UnityEngine;


[CreateAssetMenuAttribute(fileName = "ModMovement", menuName = "OnePath/Clauses/StatMods/ModMovement", order = 3)]
public class combatclausemodmovement:combatclause {
	public int movementmod;

	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		if (type == ClauseTypes.AddBane){target.modmovement (movementmod);}
		if (type == ClauseTypes.RemoveBane){target.modmovement ( - movementmod);}
	}
	public override string clauseinfo(){
		// Zero or a negative value reads as a reduction, so -1 gives "Reduce movement by -1".
		string inforeturn = "Reduce movement by ";
		if (movementmod > 0){inforeturn = "Increase movement by ";}
		inforeturn = inforeturn + movementmod;
		return inforeturn;
	}

}
