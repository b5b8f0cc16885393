/*
 * On entering the state, sets the character's skip-style movement flag; thischar must already be
 * assigned by code.
 */
using UnityEngine;

public class looptoskip : StateMachineBehaviour {

	[HideInInspector]public charactercombatmovement thischar;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
			thischar.bskipstylemovement=true;
	}

}
