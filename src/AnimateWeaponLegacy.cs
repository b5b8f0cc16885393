/*
 * An Animator state behaviour that asks the character combat sheet to play a legacy weapon
 * animation once per entry into the state.
 */
using UnityEngine;
using Gamelogic.Grids;


public class AnimateWeaponLegacy : StateMachineBehaviour 
{
	public float fgotime;
	public string legacyanimationstring;
	private charactercombatsheet charcombatscript;
	[HideInInspector]
	public bool bisfired;

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		charcombatscript = animator.gameObject.GetComponent<charactercombatsheet>();
		bisfired = false;
	}

	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		float animationtime = stateInfo.normalizedTime;

		// normalizedTime counts whole loops, so with fgotime 0.4 this fires at 40% of the first
		// pass, and bisfired blocks it on later passes.
		if (animationtime >= fgotime && bisfired==false)
		{
			charcombatscript.animateweapon (legacyanimationstring);
			bisfired=true;
		}

	}
}
