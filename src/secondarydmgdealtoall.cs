using UnityEngine;

/// <summary>
/// Every non-primary target is damaged, allies included.
/// </summary>
public class secondarydmgdealtoall : secondarydamagecheck
{
	// since we're just checking non-primary targets, the result is always true
	public override bool secondarydmg(charactercombatsheet targettocheck, charactercombatsheet primarytarget, charactercombatsheet attacker)
	{
		return true;
	}
}
