/*
 * Animator state behaviour that clears bskipstylemovement on the assigned character when the state
 * is entered.
 */
using UnityEngine;

public class skiptoloop : StateMachineBehaviour
{
	[HideInInspector]
	public charactercombatmovement thischar;
	
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		thischar.bskipstylemovement = false;
	}
}
