using UnityEngine;

[CreateAssetMenuAttribute(fileName = "InflictDruidStacks", menuName = "OnePath/Clauses/Banes/InflictDruidStacks", order = 2)]
public class combatclauseaddbanewilddruid : combatclauseaddbane {
	//this is used specifically for the Wild/Beserker abilitites
	
	public banedata[] wilderboonstacks = new banedata[5];

	/// <summary>
	/// Each fire consumes one stack, stepping the attacker down from index x to x-1, and removing
	/// the last one at index 0.
	/// </summary>
	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>DRUID addbane fireclause is firing");
		bool bwilderbonus = false;
		// first check the attackers banelist to see if they have ONLY ONE of the boons from the list
		for (int i = 0; i < attacker.banelist.Length; i++){
			for (int x = 0; x < wilderboonstacks.Length; x++){
				if (attacker.banelist[i] == wilderboonstacks[x]){
					if (currentphase == Combatphase.ChooseAttack){
						// In preview the counter stands in for stacks already spent. Example: with
						// the stack at index 2, two previews succeed and a third returns without
						// showing anything.
						if (attacker.iwilderstacksusedcountforpreview < x){
							attacker.iwilderstacksusedcountforpreview ++;
							bwilderbonus = true;
							break;
						}else{
							return;
						}
					}else{
						// remove the current booster
						attacker.combatscript.banemanagerscript.removebane(attacker, i, attacker.banelist[i]);
						// At index 0 no lower stack exists, so the stack is simply removed.
						if (x > 0){
							// add a new one if possible - ie if not at 0 - for use in the next clause
							attacker.combatscript.banemanagerscript.addbane(attacker, wilderboonstacks[x-1], false);
						}
					}

					bwilderbonus = true;
					break;
				}
			}
		}
		if (!bwilderbonus){return;}

		charactercombatsheet cct;
		if (target !=null){
			cct = target;
		}else{
			cct = attacker;
		}
		// Since the clause must go through, fire it on a target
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

	public override void inflictedbanesinfo(out string[] sinfo, out banedata[] thesebanes){
		sinfo = new string[1];
		
		thesebanes = new banedata[1];
		
		if (bisBoon == true){
			sinfo[0] += "Grants ";
		}else{
			sinfo[0] += "Inflicts ";
		}
		sinfo[0] += banetoinflict.sbanename + " On one target for each " + wilderboonstacks[0].sbanename + " stack removed the from attacker \n";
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
