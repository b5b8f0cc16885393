/*
 * Picks the particle prefab for a hit. The hit type is first mapped to a weapon type. The target's
 * creature type can then supply its own particle, and if it supplies none the prefab comes from a
 * lookup table matched by weapon type.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "HitFX", menuName = "OnePath/FX/HitFX", order = 2)]
public class attackhitfx : ScriptableObject {
	
	public GameObject[] ParticleByWeaponType = new GameObject[1];
	public WeaponTypes[] OptionalWeaponTypes = new WeaponTypes[1];
	public GameObject hitparticleselect(charactercombatmovement attackermv, charactercombatmovement targetmv, AttackHitTypes thisattackshittype)
	{	
		charactercombatsheet attackermanager = attackermv.GetComponent<charactercombatsheet>();
		charactercombatsheet thischaractermanager = targetmv.GetComponent<charactercombatsheet>();
		WeaponTypes thisweapontype = WeaponTypes.Default;

		//if hittype is shield
		if (thisattackshittype == AttackHitTypes.Shield) {
			thisweapontype = WeaponTypes.Bash;
		}
		//if hittype is right hand
		if(thisattackshittype == AttackHitTypes.RightHand){
			thisweapontype = attackermanager.WeaponType[0];
		}
		//if hittype is left hand
		if(thisattackshittype == AttackHitTypes.LeftHand){
			// The second weapon is used only when WeaponType has exactly two entries. Any other
			// length falls back to the first weapon.
			if (attackermanager.WeaponType.Length == 2) {
				thisweapontype = attackermanager.WeaponType [1];
			} else {
				thisweapontype = attackermanager.WeaponType[0];
			}
		}
		//if hittype is two hand

		if(thisattackshittype == AttackHitTypes.TwoHand){
			thisweapontype = attackermanager.WeaponType[0];
		}
		//if hittype is a unarmed strike


		if (thisattackshittype == AttackHitTypes.Unarmed) {
			thisweapontype = WeaponTypes.Bash;
		}
		GameObject specialparticle = thischaractermanager.creaturetype.creatureexception (thisweapontype); 
		// A creature-specific particle overrides the table lookup.
		if (specialparticle) {
		return specialparticle;
		}
		GameObject thishitsparticle = findparticlebyweapontype (thisweapontype);
		return thishitsparticle;
	}
/// <summary>
/// OptionalWeaponTypes and ParticleByWeaponType are matched by index, so ParticleByWeaponType needs
/// at least as many entries as OptionalWeaponTypes. If OptionalWeaponTypes is {Default, Bash}, Bash
/// returns ParticleByWeaponType[1]. A weapon type that is not listed returns
/// ParticleByWeaponType[0].
/// </summary>
public GameObject findparticlebyweapontype ( WeaponTypes thisweapontype){
		for (int x = 0; x < OptionalWeaponTypes.Length; x++) {
			if (thisweapontype == OptionalWeaponTypes [x]) {
				return ParticleByWeaponType [x];
			}
		}
		return ParticleByWeaponType[0];
	}

}
