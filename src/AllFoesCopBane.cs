/*
 * Returns true only when the primary target's bispc flag differs from the attacker's;
 * targettocheck is ignored.
 */
using UnityEngine;

public class allfoescopbane : sufferbanecheck {
    public override bool sufferbane(charactercombatsheet targettocheck, charactercombatsheet primarytarget, charactercombatsheet attacker) {
        if (primarytarget.bispc != attacker.bispc) return true;
        return false;
    }
}
