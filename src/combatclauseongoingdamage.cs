using UnityEngine;

[CreateAssetMenuAttribute(fileName = "OngoingDMG", menuName = "OnePath/Clauses/Events/OngoingDMG", order = 2)]
public class combatclauseongoingdamage:combatclause {
	// part of the bane system, this is a debuff that lingers over each turn
	public int ongoingdmg;
	// also i feel that some kind of visual cue for the ogoing damage would be appropriate.
	// Just a flame hitfx on the target suffices and then which could be removed when the oingoing dmg is finished.
	public attackhitfx dmgfx;

	/// <summary>
	/// The clause itself is handed to the target, so loseongoingdmg must be given the same asset
	/// that was added.
	/// </summary>
	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		if (type == ClauseTypes.AddBane){target.gainongoingdmg (this);}
		if (type == ClauseTypes.RemoveBane){target.loseongoingdmg(this);}
		Debug.Log ("SUCCESS! THE CLAUSE SUBTYPE combatclauseongoingdamage HAS FIRED THIS EVENT: " + type);
	}
	
	public override string clauseinfo(){
		string inforeturn = "Suffer " + ongoingdmg + " damage at the beginning of each turn.";
		return inforeturn;
	}
}
