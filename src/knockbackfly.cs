/*
 * On entering the state, passes the start and end values to the character's knockback path, but
 * only if a character is assigned.
 */
using UnityEngine;

public class knockbackfly : StateMachineBehaviour {
public float fstart, fend;

public charactercombatmovement thischar;

public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
if(thischar!=null){
	thischar.fknockbackpath(fstart,fend);
	}
}

}
