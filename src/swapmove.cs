using UnityEngine;

/// <summary>
/// Fires teleportswappcs once per entry into this state, when the animation reaches fswaptime
/// (normalized, so 0.5 is halfway through the first loop).
/// </summary>
public class swapmove : StateMachineBehaviour {

	public float fswaptime;
	
	// This script is auto-attached to the move animation that supports swapping
	// Don't place this in the inspectors

	[HideInInspector]
	public charactercombatmovement thischar;
	[HideInInspector]
	public bool bgo;


	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

		bgo = true;

	}

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

		// bgo resets on every state entry; clearing it after the swap stops repeat calls on later
		// frames or loops.
		if ((bgo) && (thischar))
		{
			if (stateInfo.normalizedTime >= fswaptime)
			{
				thischar.teleportswappcs();
				bgo = false;
			}
		}

	}
}
