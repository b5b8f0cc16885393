/*
 * Passes its five bark slot indexes, plus whatever entered the trigger, to the barkmaster on the
 * parent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class barkscript : MonoBehaviour
{

	public int[] ibarks = new int[5] {  0, 0, 0, 0, 0  };   
	public bool bbarkonceperentry;
	/// <summary>
	/// Cleared on each triggering entry and set back 30 seconds later by barkwait.
	/// </summary>
	bool bdidntbarkyet = true;

	void OnTriggerEnter(Collider other)
	{
		// If bbarkonceperentry is off, every entry barks. If it is on, only the first entry in
		// each 30-second window barks.
		if (!bbarkonceperentry || bdidntbarkyet) {

			barkmaster script = transform.parent.GetComponent<barkmaster>();

                bdidntbarkyet = false;
			StartCoroutine (barkwait ());

			print ("BARKING NOW TRIGGERED BY: " + other.name);

			script.bark (ibarks, other.transform);
		}
	}
	IEnumerator barkwait()
	{
		yield return new WaitForSeconds (30);
		bdidntbarkyet = true;
	}
}
