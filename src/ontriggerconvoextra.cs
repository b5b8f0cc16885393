/*
 * Starts this object's conversation trigger through walkmaster when a collider enters, but not
 * while combat is running. With OnlyOnce set, it fires at most once.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

public class ontriggerconvoextra : MonoBehaviour
{
	private universalgui guiscript;
	private walkmaster walkscript;
	private ConversationTrigger thistrigger;
	private bool bdone;
	
	public bool OnlyOnce;
	
	void Start ()
	{
		thistrigger = GetComponent<ConversationTrigger>();
		// Requires an object named U1 that carries walkmaster; the trigger calls into it.
		GameObject ouniversal = GameObject.Find("U1");
		guiscript = ouniversal.GetComponent<universalgui>();
		walkscript = ouniversal.GetComponent<walkmaster>();
	}
	
	void OnTriggerEnter (Collider other)
	{
		// start the conversation when nobody is fighting
		if (!bdone && !combatmaster.bisincombat)
		{
			walkscript.beginconversation(thistrigger, this);
			if (OnlyOnce)
			{
				bdone = true;
			}
		}
	}
}
