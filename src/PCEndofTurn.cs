/*
 * Calls endofturn on the owner's combatmaster when the state is entered, then marks the action
 * finished in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("3Masters Combat")]
[Tooltip("Set up the gui for player movement selection, then wait for the result.")]

public class PCEndofTurn : FsmStateAction
	{

		combatmaster combatscript;

		public PCEndofTurn()
		{
		}

		public override void OnEnter()
		{
		combatscript = Owner.GetComponent<combatmaster>();
		combatscript.endofturn();



		Finish();
		}


	}
