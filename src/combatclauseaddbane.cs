using UnityEngine;

[CreateAssetMenuAttribute(fileName = "AddBaneBase", menuName = "OnePath/Clauses/Banes/AddBaneBase", order = 1)]
public class combatclauseaddbane:combatclause {
	//this is a base clause for granting a boon or inflicting a bane

	public banedata banetoinflict; // this teh bane to be inflicted

	public bool bisBoon; // this defines if this should be classes as a bonnus this effects the information given in targeting commands.

	public TargetTypes[] BaneTargets = new TargetTypes[5]; // this is the target of the bane - the attacker, primary target, primary target aoe etc.

	/// <summary>
	/// The boon flag is copied from the bane each time the asset is enabled, so an edit made only
	/// to bisBoon is overwritten whenever a bane is assigned.
	/// </summary>
	void OnEnable(){
		if (banetoinflict){
			bisBoon = banetoinflict.bisBoon;
		}
		
	}

	/// <summary>
	/// Fires the clause only when the phase, the clause type and every entry in BaneTargets all
	/// pass. It returns true when it fired.
	/// </summary>
	public bool checkclause(ClauseTypes type, charactercombatsheet target, charactercombatsheet attacker, charactercombatsheet primarytarget,  Combatphase currentphase, bool bplusattacker = false){
		bool bincorrectphase = false;
		bool btypecheck = false;
		bool bTargetCheck = false;
		for (int x = 0; x < phases.Length; x++){
			if (currentphase == phases[x] || phases[x] == Combatphase.Any){
				bincorrectphase = true;
				// this basically means that this clause is meant to be activated at this phase of the combat
			}
		}
		for (int x = 0; x < thisclausestype.Length; x++){
			if (type == thisclausestype[x] || thisclausestype[x] == ClauseTypes.All){
				btypecheck = true;
				// this basically means that this clause is active - this needs to be checked since clauses could be active based on equiped gear etc
			}
		}
		// The loop stops at the first failing target rule, so the rules combine as AND. An empty
		// BaneTargets leaves bTargetCheck false, and then the clause never fires.
		for (int x = 0; x < BaneTargets.Length; x++){
			bTargetCheck = checksyntax(target, attacker, primarytarget, BaneTargets[x], type, bplusattacker);
			if (bTargetCheck == false){break;}
		}
		if (bincorrectphase && btypecheck && bTargetCheck){
			fireclause (target ,attacker, currentphase, type);
			return true;
		}
		return false;

	}

	/// <summary>
	/// Each rule can only turn the result off. A target type that no rule mentions always passes.
	/// </summary>
	bool checksyntax(charactercombatsheet target, charactercombatsheet attacker, charactercombatsheet primarytarget, TargetTypes banetargettype, ClauseTypes type, bool bplusattacker){
		
		bool btargetcorrect= true;
		bool bprimaryattackertarget = true;
		// first check if the bane applies to the attacker or the target
		if (banetargettype == TargetTypes.Primarytarget && target != primarytarget){
			btargetcorrect = false;
		}
		if (banetargettype == TargetTypes.NotPrimary && target == primarytarget){
			btargetcorrect = false;
		}
		// keep AOE from giving benefits to self:
		if (bplusattacker == true){
			if (target == attacker && banetargettype == TargetTypes.AttackerinAOE){
				btargetcorrect = false;
			}
		}
		if (bplusattacker == false){			
			if (target == attacker && banetargettype == TargetTypes.AttackerOutsideAOE){
				btargetcorrect = false;
			}
		}
		
		if (target != attacker && banetargettype == TargetTypes.Onlyattacker){
			btargetcorrect = false;
		}
		if (banetargettype == TargetTypes.AlliesOnly){
			// Allies are matched by the bispc flag and exclude self. Example: a PC attacker
			// against a PC target that is not the attacker passes.
			if (attacker.bispc != target.bispc || target == attacker){
				bprimaryattackertarget = false;
			}
		}
		if (banetargettype == TargetTypes.FoesOnly){
			if (attacker.bispc == target.bispc){
				bprimaryattackertarget = false;
			}
		}
		if (btargetcorrect && bprimaryattackertarget){
			return true;}
		return false;

	}

	/// <summary>
	/// A null target falls back to the attacker. In ChooseAttack only a preview is shown, and in
	/// Zone the bane is applied with the zone flag set.
	/// </summary>
	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		charactercombatsheet cct;
		if (target !=null){
			cct = target;
		}else{
			cct = attacker;
		}
		// whereas other clauses may fire on a target or an attacker, this will always fire on a target whether it be the attacker or some other actor
		if (currentphase == Combatphase.ChooseAttack){
			cct.combatscript.previewbane(cct, banetoinflict);
				}
		if (currentphase == Combatphase.Attackgo || currentphase == Combatphase.Any){
			cct.copabane ( banetoinflict, false);
		}
		if (currentphase == Combatphase.Zone){
			cct.copabane ( banetoinflict, true);
		}
	}

	/// <summary>
	/// Same checks as checkclause but never fires, so the AI can test a clause without side
	/// effects. Keep both in step.
	/// </summary>
	public bool AIcheckclause(ClauseTypes type, charactercombatsheet target, charactercombatsheet attacker, charactercombatsheet primarytarget, Combatphase currentphase, bool bplusattacker){
		bool bincorrectphase = false;
		bool btypecheck = false;
		bool bTargetCheck = false;
		for (int x = 0; x < phases.Length; x++){
			if (currentphase == phases[x] || phases[x] == Combatphase.Any){
				bincorrectphase = true;
				// this basically means that this clause is meant to be activated at this phase of the combat
			}
		}
		for (int x = 0; x < thisclausestype.Length; x++){
			if (type == thisclausestype[x] || thisclausestype[x] == ClauseTypes.All){
				btypecheck = true;
				// this basically means that this clause is active - this needs to be checked since clauses could be active based on equiped gear etc
			}
		}
		for (int x = 0; x < BaneTargets.Length; x++){
			bTargetCheck = checksyntax(target, attacker, primarytarget, BaneTargets[x], type, bplusattacker);
			if (bTargetCheck == false){break;}
		}
		if (bincorrectphase && btypecheck && bTargetCheck){
			return true;
		}
		return false;
		
	}

	/// <summary>
	/// Always returns one line and one bane. The target tags are appended without separators.
	/// </summary>
	public virtual void inflictedbanesinfo(out string[] sinfo, out banedata[] thesebanes){
		sinfo = new string[1];

		thesebanes = new banedata[1];

		if (bisBoon == true){
			sinfo[0] += "Grants ";
		}else{
			sinfo[0] += "Inflicts ";
		}
		sinfo[0] += banetoinflict.sbanename + " \n";
		foreach (TargetTypes th in BaneTargets){
			if (th == TargetTypes.Primarytarget){sinfo[0] += "(primary target)";}
			if (th == TargetTypes.NotPrimary){sinfo[0] += "(secondary targets)";}
			if (th == TargetTypes.FoesOnly){sinfo[0] += "(foes only)";}
			if (th == TargetTypes.AlliesOnly){sinfo[0] += "(allies only)";}
			if (th == TargetTypes.Onlyattacker){sinfo[0] += "(target self)";}
		}
		thesebanes[0] = banetoinflict;
	}
}
