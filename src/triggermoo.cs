using UnityEngine;

public class triggermoo : MonoBehaviour {
	
	// A simple trigger that logs when something enters it.
	void OnTriggerEnter (Collider other)
	{
		// Logs the trigger object on every entry, whatever the entering collider is.
		Debug.Log(gameObject + "moo! the trigger as been entered!!");
	}		
}
