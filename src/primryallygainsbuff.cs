using UnityEngine;

/// <summary>
/// Buffs the primary target only when it is on the attacker's side.
/// </summary>
public class primryallygainsbuff : gainbuffcheck
{
	// if we're checking the target and it's an ally, the result is true
	public override bool getbuffed(charactercombatsheet targettocheck, charactercombatsheet primarytarget, charactercombatsheet attacker)
	{
		if (targettocheck == primarytarget && targettocheck.bispc == attacker.bispc)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
