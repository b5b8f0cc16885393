/*
 * Forwards a named reward from the inspector fields to the conversation's statemachinedialogue,
 * which it reaches through masterscript on the owner's convodeets. All four values are read when
 * the state is entered, so any FSM variables bound to them pass their values at that moment.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("3Masters Dialogue")]
[Tooltip("Give a 'reward', which is a bool or numeric value with a string asociated with it. Examples include faction hits, and conversation switches like 'first time talking'. You must enter a string, and either an int, or a bool. If the string exists it will be updated, and if it does not, it will be added to the variables array on the conversation.")]

public class GivePCReward : FsmStateAction
	{

		[Tooltip("This action can be used on a npc or npc node, but make sure you tick this box if a npc node is using it.")]
		public FsmBool npcnode;

		[Tooltip("You must always enter this string. This is the name of the value, which is used when looking for it, adding, and replacing it.")]
	    public FsmString srewardstring;

		[Tooltip("This is an integer value that is added to the current value. A 0 is ignored, and if you enter anything else, the bool option below will be ignored in the script.")]
	    public FsmInt irewardint;

		[Tooltip("This bool is used for true/false values. It is ignored if you use an integer instead.")]
	    public FsmBool breawrdbool;


		statemachinedialogue diagscript;
		convodeets convoscript;


		public GivePCReward()
		{
		}

		public override void OnEnter()
		{

		// convodeets must be on the same GameObject as the FSM, or GetComponent returns null and
		// the next line throws.
		convoscript = Owner.GetComponent<convodeets>();
		diagscript = convoscript.masterscript;

		 // Every field is passed on unchanged, including a zero int or a false bool, so givereward
		 // decides which of them to use.
		 diagscript.givereward(npcnode.Value,srewardstring.Value,irewardint.Value,breawrdbool.Value);
		Finish();
		}


	}
