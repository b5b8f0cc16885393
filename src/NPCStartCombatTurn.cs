/*
 * When the state is entered, calls newnpcturn on the combatmaster attached to the same GameObject,
 * then finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("3Masters Combat")]
[Tooltip("The start of the npc combat turn, basic cleanup, ect. ")]

public class NPCStartCombatTurn : FsmStateAction
	{

		combatmaster combatscript;

		public NPCStartCombatTurn()
		{
		}

		public override void OnEnter()
		{
		combatscript = Owner.GetComponent<combatmaster>();
		combatscript.newnpcturn();



		Finish();
		}


	}
