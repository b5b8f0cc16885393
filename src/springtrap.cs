/*
 * Sets off a spring trap once per state entry: entry fetches the combat move manager from the
 * character and arms a flag, and the first update past the spring time calls it.
 */
using UnityEngine;

public class springtrap : StateMachineBehaviour 
{
	public float fspringtime;
	managecombatmoves movemanager;
	bool bgo=false;
	
	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Fetched again on every entry.
		movemanager = animator.gameObject.GetComponent<charactercombatmovement>().combatmovescript;
		bgo = true;
	}
	
	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (bgo && stateInfo.normalizedTime >= fspringtime) {
			movemanager.springtrapgo();
			bgo = false;
		}
	}
}
