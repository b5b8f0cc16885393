using UnityEngine;
using System.Linq;

//this is a zone attack (think fire on the ground) that can be created by multiple items.
[CreateAssetMenu(fileName = "CombatZone", menuName = "BraveTix/Values/CombatZone", order = 6)]
public class combatzonescript : ScriptableObject {

    public string sname;
    public float fwaittime;
    
    public combataoe optionalzoneaoe;

    //if this zone has a duration remaining at the end of the turn then it lives, and the duration decreases by 1
    public int iduration;
    /// <summary>
    /// Flags shown in zoneinfo: bblockingzone shows as "(Blocks Movement)" and bcellfragile as
    /// "(Fragile)".
    /// </summary>
    public bool bblockingzone = true;
    public bool bcellfragile;
    public bool bzonefragile;
    public bool btrapblockfromspring;
    public bool bcreatorimmune;
    public bool bcreatorpreserveszone;

    public combatclause[] clauselist = new combatclause[5];

    //works in conjunction with the array, so same number of entries as there are prefabs for attack styles
    public WeaponStyles[] attackstyles = new WeaponStyles[1];
    //the particles that live in the zone for each attack style. So, flutter kick band is different to fire burns
    public GameObject[] ZoneParticlesByStyle = new GameObject[1];
    //only for the bones right now
    public GameObject[] ZoneSingleParticlesByStyle = new GameObject[1];

    public GameObject findzoneparticlesbystyle(WeaponStyles attackerstyle)
    {
        // Unlike the single-particle lookup, this loop does not bound by the particle array
        // length, so ZoneParticlesByStyle must be at least as long as attackstyles.
        for (int i = 0; i < attackstyles.Length; i++)
        {
            if(attackerstyle == attackstyles[i] )
            {
                
                return ZoneParticlesByStyle[i];
            }
        }

        //we'll use the first one listed as a default return if none other apply
        if(ZoneParticlesByStyle[0])
        {
            return ZoneParticlesByStyle[0];
        }

        return null;
    }

    public GameObject findzonesingleparticlesbystyle(WeaponStyles attackerstyle)
    {
        // Bounded by both arrays, so a shorter particle array just ends the match early.
        for (int i = 0; i < attackstyles.Length && i < ZoneSingleParticlesByStyle.Length; i++)
        {
            if (attackerstyle == attackstyles[i])
            {

                return ZoneSingleParticlesByStyle[i];
            }
        }

        //we'll use the first one listed as a default return if none other apply
        if (ZoneSingleParticlesByStyle.Length > 0 && ZoneSingleParticlesByStyle[0])
        {
            return ZoneSingleParticlesByStyle[0];
        }

        return null;
    }

    public string zoneinfo()
    {
        string sreturn = " " + sname;

        sreturn += " Duration " + iduration;

        sreturn += '\n';

        if (bblockingzone)
        {
            sreturn += "(Blocks Movement)";
        }
        if (bcellfragile)
        {
            sreturn += "(Fragile)";
        }

        string[] sicons;
        banedata[] ibanes;
        // Empty slots and clauses of other types add nothing.
        foreach(combatclauseaddbane clause in clauselist.OfType<combatclauseaddbane>())
        {
            clause.inflictedbanesinfo(out sicons, out ibanes);

            for (int j = 0; j < sicons.Length; j++)
            {
                sreturn += '\n';
                sreturn += sicons[j];
            }
        }

        return sreturn;
    }
}
