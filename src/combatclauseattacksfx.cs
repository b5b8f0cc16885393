/*
 * Spawns the particle prefab at the attacker's position and rotation whenever the clause fires,
 * whatever the target, phase or type.
 */
using UnityEngine;

// this is to assing vfx to an attack

public class combatclauseattacksfx:combatclause {
	public GameObject oparticle;
	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase, ClauseTypes type){
		Object oparticeobject = Instantiate (oparticle, attacker.transform.position, attacker.transform.rotation);
		Debug.Log ("SUCCESS! THE CLAUSE SUBTYPE combatclauseattacksfx HAS FIRED!");
	}
}
