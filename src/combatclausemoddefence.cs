/*
 * Changes the target's melee or ranged defence by idefencemod and negates it on bane removal, so
 * adding and then removing leaves the stat where it was. clauseinfo puts the change into words.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ModDefence", menuName = "OnePath/Clauses/StatMods/ModDefence", order = 4)]
public class combatclausemoddefence:combatclause {
	public int idefencemod;
	public DefenceTypes defencetype;
	
	
	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		int imod = idefencemod;
		// Every type other than RemoveBane keeps imod positive, so it applies the change as if a
		// bane were added.
		if (type == ClauseTypes.RemoveBane){imod *= -1;}
		if (defencetype == DefenceTypes.Melee){target.modmeleedefence (imod);}
		if (defencetype == DefenceTypes.Ranged){target.modrangedefence (imod);}
	}
	
	public override string clauseinfo(){
		string inforeturn = "Reduce ";
		if (idefencemod > 0){inforeturn = "Increase ";}
		string thisclausesubtypemodifiertype = string.Empty;
		if (defencetype == DefenceTypes.Melee){thisclausesubtypemodifiertype = "melee ";}
		if (defencetype == DefenceTypes.Ranged){thisclausesubtypemodifiertype = "ranged ";}
		// A negative value keeps its sign, so -2 for melee gives "Reduce melee defence by -2".
		string goingto = "defence by " + idefencemod;
		inforeturn = inforeturn + thisclausesubtypemodifiertype + goingto;
		return inforeturn;
	}
	
}
