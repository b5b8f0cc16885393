/*
 * Base check whose secondarydmg returns false for any input. Subclasses override it to mark a
 * target immune.
 */
using UnityEngine;

public class secondarydamagecheck : MonoBehaviour
{
	public virtual bool secondarydmg(charactercombatsheet targettocheck, charactercombatsheet primarytarget, charactercombatsheet attacker)
	{
		bool btargetimmune = false;
		return btargetimmune;
	}
}
