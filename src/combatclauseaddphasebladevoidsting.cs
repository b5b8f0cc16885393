using UnityEngine;

[CreateAssetMenuAttribute(fileName = "TransferSting", menuName = "OnePath/Clauses/Banes/TransferSting", order = 6)]
public class combatclauseaddphasebladevoidsting:combatclauseaddbane {
	//This is used specifically by phaseblade - 
	//if the cause has a sting then apply the "follow up" sting
	public banedata banetocheckfor;

	/// <summary>
	/// Fires only if the attacker holds banetocheckfor, and then consumes that bane at attack time.
	/// </summary>
	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>phaseblade fireclause is firing");
		// first check the attackers banelist to see if they have the appropriate bane
		bool bphasebladebonusapplies = false;
		int index = 0; // to storef which bane they have
		for (int i = 0; i < attacker.banelist.Length; i++){
			if (attacker.banelist[i] == banetocheckfor){
				bphasebladebonusapplies = true;
				index = i;
				break;
			}
		}
		if (!bphasebladebonusapplies){return;}
		charactercombatsheet cct;
		if (target !=null){
			cct = target;
		}else{
			cct = attacker;
		}
		if (currentphase == Combatphase.ChooseAttack){
			cct.combatscript.previewbane(cct, banetoinflict);
		}
		// The bane is removed by index from the attacker, not from cct, and only after the new
		// bane is applied.
		if (currentphase == Combatphase.Attackgo || currentphase == Combatphase.Any){
			cct.copabane ( banetoinflict, false);
			//phase;blade (and void) specific code involving removing the original bane from the attakcer.
			cct.combatscript.banemanagerscript.removebane(attacker, index, banetocheckfor); // you can pass hte bane type as well if the index we check fails.
		}
		// Zone applications do not consume the attacker's bane.
		if (currentphase == Combatphase.Zone){
			cct.copabane ( banetoinflict, true);
			}
		
	}

	public override void inflictedbanesinfo(out string[] sinfo, out banedata[] thesebanes){
		sinfo = new string[1];
		
		thesebanes = new banedata[1];
		
		if (bisBoon == true){
			sinfo[0] += "Grants ";
		}else{
			sinfo[0] += "Inflicts ";
		}
		sinfo[0] += banetoinflict.sbanename + " if the attacker has " + banetocheckfor.sbanename + "\n";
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
