/*
 * On entering this animator state, turns off the character's gravity and collider, resets the
 * reaction flags to idle, and releases its grid hex through nohomegrid.
 */
using UnityEngine;

public class cleardeadmodel : StateMachineBehaviour {

	override public void OnStateEnter( Animator animator,  AnimatorStateInfo  stateInfo,  int  layerIndex)
	{
		Transform thischaracter = animator.transform;
		thischaracter.GetComponent<Rigidbody>().useGravity = false;
		thischaracter.GetComponent<Collider>().enabled = false;
		animator.SetBool("reaction", false);
		animator.SetBool("reactionstack", false);
		animator.SetBool("idle", true);
		thischaracter.GetComponent<charactercombatmovement>().nohomegrid();
	}
}
