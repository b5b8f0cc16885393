/*
 * Animator state behaviour that, on entry, fires special animation 0, clears the reaction flag and
 * calls newhomegrid(true) on the assigned character.
 */
using UnityEngine;

public class pronestand : StateMachineBehaviour
{
	public charactercombatmovement thischar;
	
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (thischar != null)
		{
			thischar.firespecialanimation(0);
			thischar.anim.SetBool("reaction",false);
			thischar.newhomegrid(true); 
		}
	}
	
}
