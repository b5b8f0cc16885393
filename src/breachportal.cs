/*
 * Fires two one-shot animation events during an animator state. When the state's normalized time
 * reaches fopentime it opens the gate on the character's move manager, and when it reaches fend it
 * calls touchdown.
 */
using UnityEngine;
public class breachportal : StateMachineBehaviour {
	managecombatmoves movemanager;
	public float fopentime;
	public float fend;
	bool  bgo = false;
	bool  bgo2 = false;
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Requires a charactercombatmovement on the animator's GameObject. Both flags are reset on
		// each entry, so each event fires once per entry into the state.
		movemanager = animator.gameObject.GetComponent<charactercombatmovement> ().combatmovescript;
		bgo = true;
		bgo2 = true;
	}

	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		
		if (bgo) {
			// normalizedTime is 0 at the start of the state and 1 at the end of the first loop, so
			// fopentime 0.4 fires 40% of the way through.
			if(stateInfo.normalizedTime >= fopentime)	{
				movemanager.opengatego ();
				bgo = false;
			}
		}
		if (bgo2) {
			if(stateInfo.normalizedTime >= fend)	{
				movemanager.touchdown();
				bgo2 = false;
			}
		}
	}
}
