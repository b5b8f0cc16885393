/*
 * When the state is entered, looks up combatmaster on the owner and calls PCchoosemovement, then
 * finishes without waiting for any input.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("3Masters Combat")]
[Tooltip("Set up the gui for player movement selection, then wait for the result.")]

public class PCSetupMovement : FsmStateAction
	{

		combatmaster combatscript;

		public PCSetupMovement()
		{
		}

		public override void OnEnter()
		{
		combatscript = Owner.GetComponent<combatmaster>();
		combatscript.PCchoosemovement();



		Finish();
		}


	}
