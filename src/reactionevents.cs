/*
 * Animator state behaviour that clears reactionstack on entry and clears reaction once the state
 * reaches 0.9 of its normalized time.
 */
using UnityEngine;

public class reactionevents : StateMachineBehaviour
{
	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (stateInfo.normalizedTime >= 0.9)
		{
			animator.SetBool("reaction", false);
		}
	}
	
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("reactionstack", false);
	}
}
