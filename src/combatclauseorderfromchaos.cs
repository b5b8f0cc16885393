using UnityEngine;

public class combatclauseorderfromchaos:combatclauseaddbane {

	// special case due to  hitting foes and allies in turns - the fitting out for this must be hand made.
		
	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>addbane fireclause is firing");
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

}
