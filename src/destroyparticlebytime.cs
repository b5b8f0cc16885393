/*
 * Starts two timers: after freactiontime it calls the combat master's hit handler, and after
 * ftrashtime it destroys this object.
 */
using UnityEngine;
using System.Collections;

public class destroyparticlebytime : destroycombatparticle 
{
	void Start () 
	{
		// The reaction delay is capped at the lifetime because destroying the object stops its
		// coroutines, and the hit call would never happen.
		if (ftrashtime < freactiontime) 
		{
			print ("REACTION TIME TOO SLOW! ATTACK ARTICLE OBJECT WOULD GET TRASHED FIRST!!");
			freactiontime=ftrashtime;
		}

		StartCoroutine (waitthenreact(freactiontime));
		StartCoroutine (waitthendelete (ftrashtime));
	}
	
	IEnumerator waitthenreact (float fwaittime)
	{
		yield return new WaitForSeconds(fwaittime);
		combatscript.attacksfxhit ();
	}
	IEnumerator waitthendelete (float fwaittime)
	{
		yield return new WaitForSeconds(fwaittime);
		DestroyObject(gameObject);
	}
}
