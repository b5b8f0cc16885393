/*
 * Bane check that returns true for every target, ignoring all three arguments.
 */
using UnityEngine;

public class alltgtscopbanes : sufferbanecheck {
    public override bool sufferbane(charactercombatsheet targettocheck, charactercombatsheet primarytarget, charactercombatsheet attacker) {
        return true;
    }
}
