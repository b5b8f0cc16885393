/*
 * Decides whether a forced-movement clause fires and builds its display text. checkclause needs
 * three checks to pass: the current phase must match the inherited phases list, the clause type
 * must match thisclausestype, and every FMTargets entry must pass checksyntax. Only when all three
 * pass does it call fireclause and return true. clauseinfo builds the movement text separately
 * from the inspector values.
 */
using UnityEngine;
using UnityEngine.UI;
[CreateAssetMenu(fileName = "ForcedMovement", menuName = "OnePath/Values/ForcedMovement", order = 7)]
public class attackforcedmovement : combatclause{
	public bool bFMfromattacker;
	public int iFManim = 30;
	public ForcedMoveTypes fmovetype;
	public int iFMrange;
	public attackhitfx fmhitfx;
	public combatmove fmmove;
	/// <summary>
	/// There are five target rules, all None by default. With None, checksyntax rejects a target
	/// that is the attacker and rejects a null target, so the default setup needs a real target
	/// other than the attacker.
	/// </summary>
	public TargetTypes[] FMTargets = new TargetTypes[5]{ 
		TargetTypes.None,
		TargetTypes.None,
		TargetTypes.None,
		TargetTypes.None,
		TargetTypes.None
		};

	public bool checkclause(ClauseTypes type, charactercombatsheet target, charactercombatsheet attacker, charactercombatsheet primarytarget, Combatphase currentphase)
	{ 
		bool bsyntax = false;
		bool btype = false;

		bool btarget = false;

		// A Combatphase.Any entry matches every phase. bsyntax only ever turns true, so one
		// matching entry is enough.
		for(int i = 0; i < phases.Length; i++){
		if(currentphase == phases[i] || phases[i] == Combatphase.Any)
		{	

			bsyntax = true;
		}
		}
		// A ClauseTypes.Nill entry works as a wildcard in the same way as Combatphase.Any does for
		// phases.
		for (int i = 0; i < thisclausestype.Length; i++) { 
			if (type == thisclausestype [i] || thisclausestype [i] == ClauseTypes.Nill) 
				{
					btype = true;
				}
		}
		// The loop stops at the first failing entry, so every FMTargets entry must pass.
		for(int i = 0; i < FMTargets.Length; i++){

			// If FMTargets is empty this loop never runs and btarget stays false, so the clause
			// can never fire.
			btarget = checksyntax(target, attacker, primarytarget, FMTargets[i],type);
			if (!btarget) {break;}
		}

		if (bsyntax && btype && btarget) {
			fireclause (target, attacker, currentphase, type);
			return true;
		} else {
			return false;
		}

	}

	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		charactercombatsheet clausetarget;
		// A null target falls back to the attacker, so clausetarget always refers to one of the
		// two characters passed in.
		if (target != null) {
			clausetarget = target;
		} else {
			clausetarget = attacker;
		}


		if (currentphase == Combatphase.ChooseAttack) {
			
		}
		if (currentphase == Combatphase.Attackgo) {
		}
	}
	/// <summary>
	/// The first four checks clear bsyntax and the ally/foe checks clear btarget, and the method
	/// needs both to stay true. For example, with FoesOnly and both characters having bispc true,
	/// btarget becomes false and the method returns false.
	/// </summary>
	public bool checksyntax(charactercombatsheet target, charactercombatsheet attacker, charactercombatsheet primarytarget, TargetTypes banetargettype, ClauseTypes type){
		bool bsyntax = true;
		bool btarget = true;

		if (banetargettype == TargetTypes.Primarytarget) {
			if (target != primarytarget) {
				bsyntax = false;
			}
		}
		if (banetargettype == TargetTypes.NotPrimary && target == primarytarget) {
			bsyntax = false;
		}
		if (target == attacker && banetargettype != TargetTypes.AttackerinAOE) {
			bsyntax = false;
		}
		if (target == null && banetargettype != TargetTypes.AttackerOutsideAOE) {
			bsyntax = false;
		}
		// The target != null guard keeps target.bispc from being read on a null target. attacker
		// is read without such a check.
		if (banetargettype == TargetTypes.AlliesOnly && target != null) {
			if(attacker.bispc != target.bispc){
				btarget = false;
			}
		}
		if ( banetargettype == TargetTypes.FoesOnly && target != null) {
			if(attacker.bispc == target.bispc){
				btarget = false;
			}
		}

		if (bsyntax && btarget) {
			return true;
		} else {
			return false;
		}
	}

	public override string clauseinfo()
	{	
		string FMword = string.Empty;
		if (fmovetype == ForcedMoveTypes.Push) {
			FMword = FMword + "Push" + " " + iFMrange+" ";
	    	}
			if (fmovetype == ForcedMoveTypes.Pull) {

			FMword = FMword + "Pull" + " " + iFMrange+" ";
		}
		if (fmovetype == ForcedMoveTypes.Flee) {

			FMword = FMword + "Flee" + " " + iFMrange+" ";
		}
		if (fmovetype == ForcedMoveTypes.Taunt) {

			FMword = FMword +  "Taunt" + " " + iFMrange+" ";
		}
			FMword = FMword +  "\n";
		// Only four target types produce text, in array order. For example, {Primarytarget, None,
		// None, None, None} appends "(Primary Target)", and all other values add nothing.
		foreach (TargetTypes targ in FMTargets) {
			if(targ == TargetTypes.Primarytarget){
				FMword += "(Primary Target)";
			}
			if(targ == TargetTypes.NotPrimary){
				FMword += "(Secondary Target)";
			}
			if(targ == TargetTypes.FoesOnly){
				FMword += "(Foes Only)";
			}
			if(targ == TargetTypes.AlliesOnly){
				FMword += "(Allies Only)";
			}
		}
		return FMword;
	}
}
