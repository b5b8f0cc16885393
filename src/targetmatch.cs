using UnityEngine;

/// <summary>
/// Triggers one path adjustment and one optional touchdown per state entry, each at its own
/// normalized animation time.
/// </summary>
public class targetmatch : StateMachineBehaviour {

	// This script is auto-attached to the move animation that supports swapping
	// Don't place this in the inspectors of the movesets

	public bool touchdownhere;
	public float TouchdownTime;
	
	// Stage One targeting info
	public float FirstStart;
	public float FirstEnd;
	
	public float Firstdownwardoffset;
	public float Firstoutwardoffset;
	public float Firstrotationaloffset;
	
	public AnimationMatchStages firstmatchstage;
	
	[HideInInspector]
	public charactercombatmovement thischar;
	
	[HideInInspector]
	public bool bgo;
	
	[HideInInspector]
	public bool btouchdowngo;
	

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

		bgo = true;
		// Touchdown only runs on entries where touchdownhere is set; it is reset on every entry.
		btouchdowngo = touchdownhere;

	}
	
    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

		// Without a character assigned nothing fires, and bgo stays true until one is present.
		if (thischar != null)
		{
			
			// This is for adjustments based on the stage of positioning for specific move sets.
			if ((stateInfo.normalizedTime >= (FirstStart-0.01f)) && (bgo))
			{
				thischar.specialmovepath(FirstStart, FirstEnd, firstmatchstage, Firstdownwardoffset, Firstoutwardoffset, Firstrotationaloffset);
				bgo=false;
			}
			
			// For a touchdown, no math is required. but special logic is to be used.
			// Touchdown is a specific kind of targeting animation that requires the projectile (ball, fireball, journeyman pro card, etc) to fly towards a character.
			if ((stateInfo.normalizedTime >= TouchdownTime) && (btouchdowngo))
			{				
				thischar.touchdown();
				btouchdowngo=false;
			}
		}
	}
}
