/*
 * Base check whose primarydmg returns false for any input. Subclasses override it to mark a target
 * immune.
 */
using UnityEngine;

public class primarydamagecheck : MonoBehaviour
{
	public virtual bool primarydmg(charactercombatsheet targettocheck, charactercombatsheet primarytarget, charactercombatsheet attacker)
	{
		bool btargetimmune = false;
		return btargetimmune;
	}
}
