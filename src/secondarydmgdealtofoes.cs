using UnityEngine;

/// <summary>
/// Non-primary targets are damaged only if they are on the other side from the attacker.
/// </summary>
public class secondarydmgdealtofoes : secondarydamagecheck
{
	// if our enemy is not an ally, the result is true.
	public override bool secondarydmg(charactercombatsheet targettocheck, charactercombatsheet primarytarget, charactercombatsheet attacker)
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
