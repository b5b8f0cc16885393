/*
 * Drives a character's special movement path over one animation state: entry arms a flag and
 * starts the path between the start and end times, and the first update reaching the end time
 * lands the character.
 */
using UnityEngine;

public class specialmove : StateMachineBehaviour 
{
	public float fstart;
	public float fend;
	[HideInInspector]
	public charactercombatmovement thischar=null;
	[HideInInspector]
	public bool bgo=false;

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		bgo = true;
		if(thischar!=null){
			thischar.specialmovepath(fstart,fend,AnimationMatchStages.Destination,0f,0f,0f);
		}
	}
	
	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		if(bgo&& stateInfo.normalizedTime>=fend){
			// Needs thischar assigned before the state plays.
			thischar.touchdown();
			bgo = false;
		}
	}
}
