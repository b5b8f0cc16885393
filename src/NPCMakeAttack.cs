/*
 * Runs NPCsecondaction on the owner's combatmaster when the state is entered, then finishes so the
 * machine may transition.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("3Masters Combat")]
[Tooltip("The NPC makes an attack, having selected one already")]

public class NPCMakeAttack : FsmStateAction
	{

		combatmaster combatscript;

		public NPCMakeAttack()
		{
		}

		public override void OnEnter()
		{
		combatscript = Owner.GetComponent<combatmaster>();
		combatscript.NPCsecondaction();



		Finish();
		}


	}
