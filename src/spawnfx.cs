/*
 * Spawns the effect prefab once each time the state is entered: entry arms a flag, and the first
 * update at or past the set normalized time instantiates it at the character.
 */
using UnityEngine;

public class spawnfx : StateMachineBehaviour 
{
	public GameObject sfxtospawn;
	public float fspawntime;
	bool bgo=false;
	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		bgo = true;
	}
	
	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (bgo && stateInfo.normalizedTime >= fspawntime) {
			Instantiate(sfxtospawn, animator.gameObject.transform.position, Quaternion.identity);
			// Disarming stops repeats on later frames and loops.
			bgo = false;
		}
	}
}
