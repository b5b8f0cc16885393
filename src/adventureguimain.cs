/*
 * Runs the adventure panel. It names a selector button for each listed PC, keeps the selected PC
 * in the static oadvpc, and fills six maneuver slots with that PC's maneuver names, icons and
 * tooltip text. Selection comes from the numbered buttons or from clicks on adventurepc and goes
 * through advselectpc to walkmaster, which rebuilds the sheet. The hover wrappers show the cached
 * tooltip for a slot.
 */
using UnityEngine;

public class adventureguimain : MonoBehaviour {
    /// <summary>
    /// Static so other scripts, such as adventuretestrun, can check which PC is selected.
    /// </summary>
    public static GameObject oadvpc;
    public GameObject[] oadvpcs = new GameObject[5];
    public UILabel[] selectpclabels = new UILabel[5];
    public UILabel[] maneuverlabels = new UILabel[10];
    public UITexture[] maneuvertextures = new UITexture[10];
    string[] smaneuvertooltips = new string[10];
    adventuremaneuver[] activepcsmaneuvers = new adventuremaneuver[10];

    walkmaster walkscript;
    // Use this for initialization
    void Start()
    {
        walkscript = gameObject.GetComponent<walkmaster>();
        // The loop stops at the first unassigned label, so fewer labels than PCs is fine; each
        // label's parent button is shown and given that PC's object name.
        for (int iourpc = 0; iourpc < selectpclabels.Length && selectpclabels[iourpc]; iourpc++)
        {
            selectpclabels[iourpc].gameObject.transform.parent.gameObject.SetActive(true);
            selectpclabels[iourpc].text = oadvpcs[iourpc].name;
        }
        //default to first pc
        oadvpc = oadvpcs[0];
        setadventuresheet();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void advselectpcone()
    {
        advselectpc(oadvpcs[0]);
    }
    public void advselectpctwo()
    {
        advselectpc(oadvpcs[1]);
    }
    public void advselectpcthree()
    {
        advselectpc(oadvpcs[2]);
    }
    public void advselectpc(GameObject opc)
    {
        oadvpc = opc;
        // walkmaster's vfocus is set to the chosen PC's position before walkmaster selects it.
        walkmaster.vfocus = opc.transform.position;
        walkscript.selectpc(opc);
        print("New pc: " + oadvpc);
        setadventuresheet();
    }

    public void clickmaneuver0()
    {
        clickmaneuver(0);
    }
    public void clickmaneuver1()
    {
        clickmaneuver(1);
    }
    public void clickmaneuver2()
    {
        clickmaneuver(2);
    }
    public void clickmaneuver3()
    {
        clickmaneuver(3);
    }
    public void clickmaneuver4()
    {
        clickmaneuver(4);
    }
    public void clickmaneuver5()
    {
        clickmaneuver(5);
    }
    void clickmaneuver(int imanueuverbuttonclicked)
    {
        
    }
    /// <summary>
    /// These wrappers give each UI event a fixed slot number; the over and off variants differ only
    /// in the hover flag.
    /// </summary>
    public void mouseovermaneuver0()
    {
        mouseovermaneuver(0, true);
    }
    public void mouseovermaneuver1()
    {
        mouseovermaneuver(1, true);
    }
    public void mouseovermaneuver2()
    {
        mouseovermaneuver(2, true);
    }
    public void mouseovermaneuver3()
    {
        mouseovermaneuver(3, true);
    }
    public void mouseovermaneuver4()
    {
        mouseovermaneuver(4, true);
    }
    public void mouseovermaneuver5()
    {
        mouseovermaneuver(5, true);
    }
    public void mouseoffmaneuver0()
    {
        mouseovermaneuver(0, false);
    }
    public void mouseoffmaneuver1()
    {
        mouseovermaneuver(1, false);
    }
    public void mouseoffmaneuver2()
    {
        mouseovermaneuver(2, false);
    }
    public void mouseoffmaneuver3()
    {
        mouseovermaneuver(3, false);
    }
    public void mouseoffmaneuver4()
    {
        mouseovermaneuver(4, false);
    }
    public void mouseoffmaneuver5()
    {
        mouseovermaneuver(5, false);
    }
    void mouseovermaneuver(int imaneuvermouseovered, bool bhovering)
    {
        if(bhovering){
            UITooltip.Show(smaneuvertooltips[imaneuvermouseovered]);
        }
        else
        {
            UITooltip.Show(string.Empty);
        }
    }
    void setadventuresheet()
    {
        int imanueuver = 0;
        adventurepc aoadvpc=oadvpc.GetComponent<adventurepc>();
        // References are copied from index 0 onward and only slots 0 to 5 are read, so the PC
        // needs six maneuvers assigned and the panel needs six labels and textures.
        aoadvpc.maneuverscripts.CopyTo(activepcsmaneuvers,0);
        for(; imanueuver<6; imanueuver++){
            adventuremaneuver aamaneuver=activepcsmaneuvers[imanueuver];
            maneuverlabels[imanueuver].text = aamaneuver.sname;
            maneuvertextures[imanueuver].mainTexture = aamaneuver.tmaneuver;
            // The text uses NGUI markup, [b] for bold and [i] for the localized description. Type
            // matching uses Contains, so a type naming several kinds gets each section in turn;
            // stype "normal" with sname "Slash" starts "[b]Slash[/b]\nNormal Maneuver".
            string smouseovertooltiptext="[b]"+aamaneuver.sname+"[/b]";
            if(aamaneuver.stype.Contains("normal")){
                smouseovertooltiptext+="\nNormal Maneuver\nStrong: -1 bane, +1 fatiugue from "+aamaneuver.sstrongtag+"\nWeak: +1 fatigue from "+aamaneuver.sweaktag+"\n[i]"+Localization.Get(aamaneuver.sdescriptionkey);
            }
            if(aamaneuver.stype.Contains("special")){
                smouseovertooltiptext+="\nSpecial Maneuver\nStrong: -1 bane from "+aamaneuver.sstrongtag+"\nWeak: +1 fatigue from "+aamaneuver.sweaktag+"\n[i]"+Localization.Get(aamaneuver.sdescriptionkey);
            }
            if(aamaneuver.stype.Contains("healing"))
            {
                smouseovertooltiptext += "\nHealing Maneuver\n-1 fatigue\nStrong: -1 fatiugue from " + aamaneuver.sstrongtag + "\nWeak: +1 fatigue from " + aamaneuver.sweaktag + "\n[i]" + Localization.Get(aamaneuver.sdescriptionkey);
            }
            smaneuvertooltips[imanueuver]=smouseovertooltiptext;
        }
    }
}
