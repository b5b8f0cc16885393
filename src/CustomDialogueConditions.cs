/*
 * Exposes a character class check to Dialogue System Lua conditions and, at start, turns on
 * tracking for one quest.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

public class CustomDialogueConditions : MonoBehaviour 
{
    combatmaster combatscript;

    // Use this for initialization
    void Start()
    {
        GameObject Cmaster = GameObject.Find("C1 Combat Master");
        combatscript = Cmaster.GetComponent<combatmaster>();
		

		PixelCrushers.DialogueSystem.Lua.RegisterFunction("TestClass", this, typeof(CustomDialogueConditions).GetMethod("TestClass"));



        PixelCrushers.DialogueSystem.QuestLog.SetQuestTracking("Defeat the Tyrant", true);
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns true when sclass exactly matches the active character's attack style name, move
    /// style name or combat class name. The string comparison is case-sensitive.
    /// </summary>
    public bool TestClass(string sclass)
    {
        basecharacterinfo info = walkmaster.oactivepc.GetComponent<TTPC>().characterscript;
        if (info.attackstyle.sname == sclass || info.movestyle.sname == sclass|| info.CombatClass.name == sclass)
            {
                return true;
            }

        return false;
    }

}
