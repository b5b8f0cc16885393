using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ModFmResist", menuName = "OnePath/Clauses/StatMods/ModFmResist", order = 5)]
public class combatclausemodFMresist:combatclause {
	//full-on overkill with this class, but it is a clause and it does ahve a function, 
	// allows an increase in resitance to forced moves - boon.
	public ForcedMoveTypes FMtypetomod;
	public int imodvalue;


	/// <summary>
	/// Removal applies the negated value so that add and remove cancel. Other clause types do
	/// nothing.
	/// </summary>
	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		if (type == ClauseTypes.AddBane){target.modFM (FMtypetomod, imodvalue);}
		if (type == ClauseTypes.RemoveBane){target.modFM (FMtypetomod, -imodvalue);}
	}

	public override string clauseinfo(){
		string inforeturn = "Reduce resistance to ";
		// Zero reads as a reduction. A negative value prints with its sign, for example "Reduce
		// resistance to push effects by -2".
		if (imodvalue > 0){inforeturn = "Increase resistance to ";}
		string thisclausesubtypemodifiertype = string.Empty;
		if (FMtypetomod == ForcedMoveTypes.Flee){thisclausesubtypemodifiertype = "flee ";}
		if (FMtypetomod == ForcedMoveTypes.Taunt){thisclausesubtypemodifiertype = "taunt ";}
		if (FMtypetomod == ForcedMoveTypes.Push){thisclausesubtypemodifiertype = "push ";}
		if (FMtypetomod == ForcedMoveTypes.Pull){thisclausesubtypemodifiertype = "pull ";}
		string goingto = "effects by " + imodvalue;
		inforeturn = inforeturn + thisclausesubtypemodifiertype + goingto;
		return inforeturn;
	}
}
