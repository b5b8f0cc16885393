using UnityEngine;

/// <summary>
/// Only the primary target suffers the bane, and only if it is on the other side.
/// </summary>
public class primaryfoecopsbane : sufferbanecheck
{
	// if our enemy is the target and not an ally, the result is true.
	public override bool sufferbane(charactercombatsheet targettocheck, charactercombatsheet primarytarget, charactercombatsheet attacker)
	{
		if (primarytarget == targettocheck && targettocheck.bispc != attacker.bispc)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
