/*
 * Ends the dialogue through the statemachinedialogue that the owner's convodeets holds as
 * masterscript.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("3Masters Dialogue")]
[Tooltip("This ends the conversation, firing when the pc reply is clicked. Obviously, put it after any other actions you want to fire- all these actions will fire as normal.")]

public class EndConversation : FsmStateAction
	{

		statemachinedialogue diagscript;
		
		convodeets convoscript;

		public EndConversation()
		{
		}

		public override void OnEnter()
		{

		convoscript = Owner.GetComponent<convodeets>();
		// masterscript must be assigned before this state is entered, or convoend cannot be
		// reached.
		diagscript = convoscript.masterscript;
		diagscript.convoend();

		Finish();
		}


	}
