/*
 * An animation-state hook that calls jamtrapgo once, when the state's normalized time reaches
 * fjamtime, and resets the special parameter to zero on exit.
 */
using UnityEngine;

public class jamtrap : StateMachineBehaviour {

public float fjamtime;

private managecombatmoves movemanager;
/// <summary>
/// Set on enter and cleared after the first call, so the trap fires once per entry.
/// </summary>
private bool bgo=false;

public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
	movemanager=animator.gameObject.GetComponent<charactercombatmovement>().combatmovescript;
	bgo=true;
}

public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
	if(bgo && stateInfo.normalizedTime >= fjamtime){
	movemanager.jamtrapgo();
	bgo=false;
	}
}

public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
	animator.SetInteger("special", 0);
}

}
