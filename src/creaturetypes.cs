/*
 * Maps weapon types to creature-specific hit particles. creatureexception returns the particle at
 * the first matching index, or null when nothing matches.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CreatureType", menuName = "BraveTix/Values/CreatureType", order = 5)]
public class creaturetypes : ScriptableObject {

    public WeaponTypes[] damagesfxexceptions = new WeaponTypes[1];

    public GameObject[] ohitparticle = new GameObject[1];

    public GameObject creatureexception(WeaponTypes weapontype)
    {
        
        for (int i = 0; i < damagesfxexceptions.Length; i++)
        {
            if (weapontype == damagesfxexceptions[i])
            {
                // This uses the same position in ohitparticle, so both arrays must stay aligned.
                return ohitparticle[i];
            }
        }
        
        return null;
    }
}
