/*
 * Drives a ladder or climbing-wall move over one animation state. Entry starts the climb
 * (bladderskip), so charactercombatmovement keeps steering on the current path point and reports
 * LadderTopdist; the character is matched first to the foot of the ladder (the early match), then
 * to its top (the late match), and the touchdown time lands it on the next cell, which ends the
 * climb.
 */
using UnityEngine;

public class Laddermove : StateMachineBehaviour
{
	// Stage one: the foot of the ladder or wall
	public float FirstStart;
	public float FirstEnd;
	public float Firstdownwardoffset;
	public float Firstoutwardoffset;
	public float Firstrotationaloffset;
	// Stage two: the top of the ladder or wall
	public float SecondStart;
	public float SecondEnd;
	public float Seconddownwardoffset;
	public float Secondoutwardoffset;
	public float Secondrotationaloffset;
	public float TouchdownTime;
	[HideInInspector]
	public charactercombatmovement thischar;
	[HideInInspector]
	public bool bfirstgo;
	[HideInInspector]
	public bool bsecondgo;
	[HideInInspector]
	public bool btouchdowngo;

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		bfirstgo = true;
		bsecondgo = true;
		btouchdowngo = true;
		if (thischar != null) {
			thischar.bladderskip = true;
		}
	}

	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Without a character assigned nothing fires.
		if (thischar == null) {
			return;
		}
		if (bfirstgo && stateInfo.normalizedTime >= (FirstStart - 0.01f)) {
			thischar.specialmovepath(FirstStart, FirstEnd, AnimationMatchStages.Initial, Firstdownwardoffset, Firstoutwardoffset, Firstrotationaloffset);
			bfirstgo = false;
		}
		if (bsecondgo && stateInfo.normalizedTime >= (SecondStart - 0.01f)) {
			thischar.specialmovepath(SecondStart, SecondEnd, AnimationMatchStages.Late, Seconddownwardoffset, Secondoutwardoffset, Secondrotationaloffset);
			bsecondgo = false;
		}
		// touchdown clears bladderskip and takes the character on to the next cell.
		if (btouchdowngo && stateInfo.normalizedTime >= TouchdownTime) {
			thischar.touchdown();
			btouchdowngo = false;
		}
	}
}
