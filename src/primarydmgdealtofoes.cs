using UnityEngine;

/// <summary>
/// Damages anyone on the other side from the attacker, allies excluded.
/// </summary>
public class primarydmgdealtofoes : primarydamagecheck
{
	// if our enemy is not an ally, the result is true. 
	public override bool primarydmg(charactercombatsheet targettocheck, charactercombatsheet primarytarget, charactercombatsheet attacker)
	{
		if (targettocheck.bispc != attacker.bispc)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
