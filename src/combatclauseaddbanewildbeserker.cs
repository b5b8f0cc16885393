using UnityEngine;

[CreateAssetMenuAttribute(fileName = "InflictWilderStacks", menuName = "OnePath/Clauses/Banes/InflictWilderStacks", order = 3)]
public class combatclauseaddbanewildbeserker : combatclauseaddbane {
	//this is used specifically for the Wild/Beserker abilitites
	public banedata[] wilderbanepowerups = new banedata[5];

	public banedata[] wilderboonstacks = new banedata[5];
	
	/// <summary>
	/// The bane is picked by the index of the matching stack, so wilderboonstacks and
	/// wilderbanepowerups must stay the same length and order.
	/// </summary>
	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>BESERKER or VINESNIPER(?) addbane fireclause is firing");
		bool bwilderbonus = false;
		banedata poweredbane = banetoinflict;
		// first check the attackers banelist to see if they have ONLY ONE of the boons from the list
		for (int i = 0; i < attacker.banelist.Length; i++){
			for (int x = 0; x < wilderboonstacks.Length; x++){
				if (attacker.banelist[i] == wilderboonstacks[x]){
					// The asset's own banetoinflict stays as it is for the tooltip and later uses.
					poweredbane = wilderbanepowerups[x];
					if (currentphase == Combatphase.Attackgo || currentphase == Combatphase.Any){
						// now destroy the old bane - this should only ever found to be false if the listis empty
						attacker.combatscript.banemanagerscript.removebane(attacker, i, attacker.banelist[i]);
					}
					bwilderbonus = true;
					// This break only leaves the inner loop, so several matching stacks each
					// overwrite the choice and each get removed.
					break;
				}
			}
		}
		if (!bwilderbonus){return;}
		// by this stage we know that we have a wild bonus and we only have one bane and that bane modifier is in poweredbane

		charactercombatsheet cct;
		if (target !=null){
			cct = target;
		}else{
			cct = attacker;
		}
		// Since the clause must go through, fire it on a target
		if (currentphase == Combatphase.ChooseAttack){
			cct.combatscript.previewbane(cct, poweredbane);
		}
		if (currentphase == Combatphase.Attackgo || currentphase == Combatphase.Any){
			cct.copabane ( poweredbane, false);
		}
		if (currentphase == Combatphase.Zone){
			cct.copabane ( poweredbane, true);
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
		sinfo[0] += banetoinflict.sbanename + " or better based on the number of " + wilderboonstacks[0].sbanename + " stacks removes from the attacker.\n";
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
