/*
 * Calls newpcturn on the owner's combatmaster each time the state is entered, then finishes so the
 * machine can move on.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("3Masters Combat")]
[Tooltip("Sets up the combat turn of a PC or companion, such as ending bane durations, ect.")]

public class PCStartCombatTurn : FsmStateAction
	{

		combatmaster combatscript;

		public PCStartCombatTurn()
		{
		}

		public override void OnEnter()
		{
		combatscript = Owner.GetComponent<combatmaster>();
		combatscript.newpcturn();



		Finish();
		}


	}
