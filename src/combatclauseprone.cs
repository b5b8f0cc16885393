/*
 * Sets the prone state on the target's charactercombatmovement component, turning it on when the
 * bane is added and off when it is removed. Other clause types only log.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "GoProne", menuName = "OnePath/Clauses/Events/GoProne", order = 1)]
public class combatclauseprone:combatclause {
	//this Will set the prone boolean of the charactercombatmovement file to true.
	
	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		if (type == ClauseTypes.AddBane){
			charactercombatmovement ccm = target.GetComponent<charactercombatmovement>();
			ccm.prone(true);}
		if (type == ClauseTypes.RemoveBane){
			charactercombatmovement ccm = target.GetComponent<charactercombatmovement>();
			ccm.prone(false);}
		Debug.Log ("SUCCESS! THE CLAUSE SUBTYPE combatclauseprone HAS FIRED!");
	}
	
	/// <summary>
	/// The description is fixed and does not depend on the type or the target.
	/// </summary>
	public override string clauseinfo(){
		string inforeturn = "Knocked prone";
		return inforeturn;
	}

}
