/*
 * Animator state behaviour that clears the "reaction" flag whenever its state exits.
 */
using UnityEngine;

public class waittoflee : StateMachineBehaviour {

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.SetBool ("reaction", false);

	}
}
