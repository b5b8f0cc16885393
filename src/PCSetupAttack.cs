/*
 * Calls chooseattack on the owner's combatmaster when the state is entered, then calls Finish
 * right away instead of waiting inside the action.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("3Masters Combat")]
[Tooltip("Set up the gui for player attack and booster selection, then wait for the result.")]

public class PCSetupAttack : FsmStateAction
	{

		combatmaster combatscript;

		public PCSetupAttack()
		{
		}

		public override void OnEnter()
		{
		combatscript = Owner.GetComponent<combatmaster>();
		combatscript.chooseattack();



		Finish();
		}


	}
