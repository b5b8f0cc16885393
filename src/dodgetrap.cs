using UnityEngine;

public class dodgetrap : StateMachineBehaviour {
	/// <summary>
	/// Normalized time of this state at which dodgetrapgo fires; 0 is state start and 1 is one full
	/// play of the clip.
	/// </summary>
	public float fspringtime;//animator exit time or whatnow for state 4 which is after the trap has caused some physics to launch

	private managecombatmoves movemanager;
	private bool bgo;

	/// <summary>
	/// Resetting bgo on every entry lets the dodge fire once each time the state is entered, not
	/// once per object.
	/// </summary>
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		movemanager = animator.gameObject.GetComponent<charactercombatmovement>().combatmovescript;
		bgo=true;
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (bgo) {
			// bgo stops repeat calls on the later updates where normalized time stays past
			// fspringtime.
			if (stateInfo.normalizedTime >= fspringtime) {
				movemanager.dodgetrapgo();
				bgo=false;
			}
		}
	}
}
