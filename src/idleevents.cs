using UnityEngine;

/// <summary>
/// Sets the animator's "idle" flag on entering this state; leaveidle clears the same flag.
/// </summary>
public class idleevents : StateMachineBehaviour {

	// OnStateEnter is called when entering a state.
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		animator.SetBool ("idle",true);
	}
}
