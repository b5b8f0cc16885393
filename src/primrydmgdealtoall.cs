using UnityEngine;

/// <summary>
/// The primary target is always damaged, ally or foe.
/// </summary>
public class primrydmgdealtoall : primarydamagecheck
{
	// since we're just checking the primary target, the result is always true
	public override bool primarydmg(charactercombatsheet targettocheck, charactercombatsheet primarytarget, charactercombatsheet attacker)
	{
		return true;
	}
}
