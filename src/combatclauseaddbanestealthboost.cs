/*
 * Grants or inflicts a bane as the base clause does, but uses a stronger bane depending on the
 * sign of the attacker's iaggro. Its info reports both banes.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "BoostBaneFromStealth", menuName = "OnePath/Clauses/Banes/BoostBaneFromStealth", order = 5)]
public class combatclauseaddbanestealthboost:combatclauseaddbane {
	//This could be used for Helmites Bonus	
	public banedata boostedbanetoinflict;

	/// <summary>
	/// When true, the boosted bane is used if iaggro is above 0, and when false, if iaggro is below
	/// 0. An iaggro of exactly 0 always keeps the normal bane.
	/// </summary>
	public bool bboostfromstealth = true;

	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		banedata thisbane = banetoinflict;
		if (bboostfromstealth && attacker.iaggro > 0){
			thisbane = boostedbanetoinflict;
		}
		if (!bboostfromstealth && attacker.iaggro < 0){
			thisbane = boostedbanetoinflict;
		}
		charactercombatsheet cct;
		// With no target, the chosen bane lands on the attacker.
		if (target !=null){
			cct = target;
		}else{
			cct = attacker;
		}
		// whereas other clauses may fire on a target or an attacker, this will always fire on a target whether it be the attacker or some other actor
		if (currentphase == Combatphase.ChooseAttack){
			cct.combatscript.previewbane(cct, thisbane);
		}
		// ChooseAttack only previews the bane, while Attackgo or Any apply it for real, and Zone
		// passes true to copabane.
		if (currentphase == Combatphase.Attackgo || currentphase == Combatphase.Any){
			cct.copabane ( thisbane, false);
		}
		if (currentphase == Combatphase.Zone){
			cct.copabane ( thisbane, true);
		}
	}

	public override void inflictedbanesinfo(out string[] sinfo, out banedata[] thesebanes){
		// sinfo[0] describes the normal bane and its targets, sinfo[1] describes the boosted bane
		// and the stealth condition, and thesebanes uses the same two indices.
		sinfo = new string[2];
		
		thesebanes = new banedata[2];
		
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
		sinfo[1] += "-Boosted to " + boostedbanetoinflict.sbanename + " if stealth is";
		if (bboostfromstealth == true){
			sinfo[1] += " above 0";
		}else{
			sinfo[1] += " below 0";
		}
		thesebanes[0] = banetoinflict;
		thesebanes[1] = boostedbanetoinflict;
	}
}
