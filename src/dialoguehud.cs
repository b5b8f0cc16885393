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
            dialoguevalues prhismaster = gameObject.GetComponent<dialoguevalues>();
            sdescript = prhismaster.sfullname;
            txbaseout = prhismaster.txbase;
        }
        else if (gameObject.tag == "NPC")
        {
            convodeets prhismaster = gameObject.GetComponent<convodeets>();
            // NPC tooltip text shows as "Name: description".
            sdescript = gameObject.name + ": "+ prhismaster.sdescript;
            txbaseout = prhismaster.txbase;
        }
        else
        { 
            worldobject prhismaster = gameObject.GetComponent<worldobject>();
            sdescript = prhismaster.sdescript;
            txbaseout = prhismaster.ttexture;
        }

        //places the tehings
        objecttooltip prhef = ohud.GetComponent<objecttooltip>();
        prhef.sdefaltdescription = sdescript;
        prhef.tdefaulttexture = txbaseout;
        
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
