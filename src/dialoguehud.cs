using UnityEngine;

public class dialoguehud : MonoBehaviour
{
    
    //the hud object for the PC
    public GameObject omyhud;

    //the script attached to it
    objecttooltip hudscript;

    //this is called when the pc is first spawned in the level at startup, and sets up all the hud stuff for his thing
    public void chudata(GameObject ohud)
    {
        omyhud = ohud;
        hudscript = omyhud.GetComponent<objecttooltip>();

        //grabs the relevant strings, texture etc.
        string sdescript = string.Empty;
        Texture txbaseout;

        //two options, PC or NPC
        if (gameObject.tag == "PC")
        {
            dialoguevalues pcvalues = gameObject.GetComponent<dialoguevalues>();
            sdescript = pcvalues.sfullname;
            txbaseout = pcvalues.txbase;
        }
        else if (gameObject.tag == "NPC")
        {
            convodeets npcdeets = gameObject.GetComponent<convodeets>();
            // NPC tooltip text shows as "Name: description".
            sdescript = gameObject.name + ": "+ npcdeets.sdescript;
            txbaseout = npcdeets.txbase;
        }
        else
        { 
            worldobject thisobject = gameObject.GetComponent<worldobject>();
            sdescript = thisobject.sdescript;
            txbaseout = thisobject.ttexture;
        }

        //places the tehings
        objecttooltip tooltipscript = ohud.GetComponent<objecttooltip>();
        tooltipscript.sdefaltdescription = sdescript;
        tooltipscript.tdefaulttexture = txbaseout;
        
    }

    void OnTooltip(bool show)
    {
        //fires the tooltip on the hover script
        if (show)
        {
            // Passes null, so the tooltip uses its default description and texture set in chudata.
            hudscript.showbaloon(null);
        }
        //end of SHOW statement

        //this if statement takes out the balloon if not highlighted
        if (!show)
        {
            hudscript.clearbaloon(true);
        }
    }

}
