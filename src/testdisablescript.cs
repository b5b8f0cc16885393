/*
 * Disables this object's collider whenever it receives an OnClick message.
 */
using UnityEngine;

public class testdisablescript : MonoBehaviour {
	
	void OnClick () {
	
		Collider thiscol = gameObject.GetComponent<Collider>();
		thiscol.enabled = false;
		
	}
}
