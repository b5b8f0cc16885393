/*
 * Collects the setup for one fight. Awake resolves each foe start slot to its combat sheet.
 * combatstart switches on and starts every listed objective.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

//this grabs all the important things about each fight in the combat scene
public class combatspecs : MonoBehaviour
{
    public combatgridmain thiscombatsgrid;
    [HideInInspector]
    public charactercombatsheet[] combatfoes;
    public TTNPC[] combatfoestart = new TTNPC[5];
    public Transform[] tfoelocations = new Transform[3];
    public Transform[] tPClocations = new Transform[3];
    public combatobjective[] combatobjectives = new combatobjective[0];
    public CombatOutcomes[] objectiveoutcomes = new CombatOutcomes[0];


    // Use this for initialization
    void Awake ()
    {
        // This array has the same length as combatfoestart, so the indexes match, and an empty
        // start slot leaves a null entry here.
        combatfoes = new charactercombatsheet[combatfoestart.Length];

        for (int i = 0; i < combatfoes.Length; i++)
        {
            if(combatfoestart[i])
            {
                // The sheet is found on the foe's combat model, not on the foe object itself.
                combatfoes[i] = combatfoestart[i].GetComponent<basecharacterinfo>().combatmodel.GetComponent<charactercombatsheet>();
            }
        }
    }
	
    public void combatstart()
    {
        for (int i = 0; i < combatobjectives.Length; i++)
        {
            // The objective must be reactivated first, because it deactivates itself in its own
            // Awake. Its combatstart then turns on its objective events.
            combatobjectives[i].gameObject.SetActive(true);
            combatobjectives[i].combatstart();
        }
    }
	public void endcombateventsout()
    {
        for(int i = 0; i < combatobjectives.Length; i++)
        {
            if(combatobjectives[i].bobjectivetriggered)
            {
                
            }
        }
    }


}
