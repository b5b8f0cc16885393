/*
 * Calls initiative on the combatmaster found on the owner GameObject, then finishes in the same
 * frame; the component is fetched again on every entry.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("3Masters Combat")]
[Tooltip("Calls the initiative function in combatmaster, and then waits. Combatmaster then selects one of the state actions.")]

public class combatinitiative : FsmStateAction
	{

		combatmaster combatscript;

		public combatinitiative()
		{
		}

		public override void OnEnter()
		{
		combatscript = Owner.GetComponent<combatmaster>();
		combatscript.initiative();



		Finish();
		}


	}
