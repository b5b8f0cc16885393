using UnityEngine;

public class destroyparticleontarget : destroycombatparticle
{

    //this ends the particle simulation for fly to target bullets like os 338s and flashbangs
    //the vtarget value is a world space vector for the spawned object (not the effect with its local offsets) to cease at a given point
    bool bboom;

    void Update ()
    {
        float fdistance = Vector3.Distance(transform.position, vtarget);

        if ( fdistance <= .1f || bboom)
        {
            // Hit effects fire before the projectile is removed.
            combatscript.attacksfxhit();
            DestroyObject(gameObject); 
        }
        else if(fdistance <= .75)
        {
            bboom = true;
        }

	}
}
