/*
 * Waits each frame until combat starts, then spawns one HUD, hands it to charactercombatsheet and
 * removes itself so this runs once.
 */
using UnityEngine;

public class addcombathud : MonoBehaviour {
    public GameObject hudprefab;
	
	// Update is called once per frame
	void Update () {
        if (hudprefab != null && combatmaster.bisincombat)
        {
            GameObject instantiatedObject = Instantiate(hudprefab);


            charactercombatsheet charsheet = gameObject.GetComponent<charactercombatsheet>();
            charsheet.newcombathud(instantiatedObject);

            Destroy(this);
        }
	}
}
