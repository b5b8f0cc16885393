/*
 * Base check whose sufferbane returns false for any input. Subclasses override it to mark a target
 * immune.
 */
using UnityEngine;

public class sufferbanecheck : MonoBehaviour
{
	public virtual bool sufferbane(charactercombatsheet targettocheck, charactercombatsheet primarytarget, charactercombatsheet attacker)
	{
		bool btargetimmune = false;
		return btargetimmune;
	}
}
