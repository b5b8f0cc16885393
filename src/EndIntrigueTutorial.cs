/*
 * Entering the state clears the static intriguetutemaster.bisintute flag, which is shared by every
 * instance.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("3Masters Dialogue")]
public class EndIntrigueTutorial : FsmStateAction
	{



		public EndIntrigueTutorial()
		{
		}

		public override void OnEnter()
		{

		intriguetutemaster.bisintute = false;
		}


	}
