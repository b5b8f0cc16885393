using UnityEngine;

/// <summary>
/// Passes visibility changes on to the parent's combat sheet.
/// </summary>
public class rendercheck : MonoBehaviour
{
	private charactercombatsheet charcombatsheet; // a reference to the the combatsheet, which has the render functions
	
	// Use this for initialization
	void Start ()
	{
		// This must be a child of the combat model. A missing parent sheet throws on the first
		// visibility change.
		charcombatsheet = transform.parent.GetComponent<charactercombatsheet>(); // set this to the charactercombatsheet, which is the parent
		
	}
	
	void OnBecameInvisible () {
	// Visibility messages that arrive while the object is inactive are ignored.
	if (gameObject.activeInHierarchy)
			{
				charcombatsheet.goInvisible(); // tell the parent
			}
    
	}
	
	void OnBecameVisible(){
	if (gameObject.activeInHierarchy)
			{
				charcombatsheet.goVisible(); // tell the parent
			}
	}
}
