using UnityEngine;

/// <summary>
/// The primary target suffers the bane whichever side it is on.
/// </summary>
public class primarytgtcopsbane : sufferbanecheck
{
	// if our enemy is the targeted enemy, the result is true
	public override bool sufferbane(charactercombatsheet targettocheck, charactercombatsheet primarytarget, charactercombatsheet attacker)
	{
		if (primarytarget == targettocheck)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
