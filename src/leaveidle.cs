using UnityEngine;

public class leaveidle : StateMachineBehaviour {

	// OnStateEnter is called when entering a state.
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		animator.SetBool ("idle",false);
	}
}
