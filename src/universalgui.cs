/*
 * Runs the non-combat screens of the scene: character creation, the stat info window for powers
 * and banes, the info and turn-order overlays, and PC/NPC selection. Character creation runs in
 * order. Closing the info window the first time opens the class panel. Choosing one combat style
 * and one movement style resolves a class, accepting it opens the gear panel, and the done button
 * hands off to walkscript.ttstart. Awake finds the UI widgets by GameObject name and caches them
 * in private fields, which the later methods write into. Opening an overlay sets
 * walkmaster.bisOvergui and clears walkmaster.bttcontrolson, and closing one restores them under
 * the conditions each close method checks. The fields powerbeingviewed, banebeingviewed and
 * infopanelcurrentbanedata carry what the stat window currently shows, so later button clicks can
 * drill into it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Awake gets walkmaster and modelmanager with GetComponent on this same GameObject, so both must
/// sit beside this component.
/// </summary>
public class universalgui : MonoBehaviour
{
       /// <summary>
       /// Update keeps these two statics in step. A press of either mouse button sets its own flag
       /// and clears the other, so after the first press exactly one of them is true until the
       /// other button is pressed.
       /// </summary>
       public static bool brightmouseclick = false;
   public static bool bleftmouseclick = false;

    /// <summary>
    /// Hidden when the info, turn-order or stat window opens and shown again when any of them
    /// closes.
    /// </summary>
    public GameObject nguiroot;
       //Lists of all pcs++
       public GameObject[] pcs;
       // lists of all main panels
       public GameObject MainGUIPanel;       
       public Transform ChooseClassPanel;
       public Transform AcceptClassButton;
       public RectTransform ChooseGearPanel;
       public RectTransform AcceptGearButton;
       public RectTransform InfoPanel;
       /// <summary>
       /// Stays false until closeinfowindow runs once. That first close opens the class panel
       /// instead of handing the walk controls back, and closestatinfowindow will not restore
       /// controls before it.
       /// </summary>
       private bool binfoalreadyclosed = false;
       public RectTransform InfoButton;
       public RectTransform TurnInfoPanel;
       public RectTransform StatInfoPanel;
       public RectTransform Statattacksubtype;
       public RectTransform Statmovesubtype;
       public RectTransform Statbanesubtype;
       public RectTransform Statbaneclauses;

       public UILabel[] selectpclabels = new UILabel[5];
       public List<GameObject> baneclauseinfos = new List<GameObject>();
       public List<UnityEngine.UI.RawImage> baneclauseimgs = new List<UnityEngine.UI.RawImage>();
       public List<UnityEngine.UI.Text> baneclausetext = new List<UnityEngine.UI.Text>();
       
       //Independant Lists
       public combatstyle[] fstyles= new combatstyle[4];
       /// <summary>
       /// Fill order matters: fstyles[0..3] answer class toggles 1 to 4 and mstyles[0..3] answer
       /// toggles 5 to 8 in clickclasstoggle, and configclasspanel reads all eight entries, so none
       /// may be null.
       /// </summary>
       public movementstyle[] mstyles = new movementstyle[4];
       private RectTransform[] InventorySlots = new RectTransform[24];
       /// <summary>
       /// These four arrays are parallel with eight entries: indices 0 to 3 hold the fighting-style
       /// toggles and 4 to 7 the movement-style toggles, filled in that order by configclasspanel.
       /// </summary>
       private Image[] styleimgoff = new UnityEngine.UI.Image[8];
       private Image[] styleimgon = new UnityEngine.UI.Image[8];
       private Text[] stylename = new UnityEngine.UI.Text[8];
       private Text[] styledescription = new UnityEngine.UI.Text[8];
       /// <summary>
       /// Both selections stay null until a toggle of their kind is clicked. A class is looked up
       /// only once both are set.
       /// </summary>
       private combatstyle fstyleselected;
       private movementstyle mstyleselected;
       /// <summary>
       /// Candidate gear for the draggable list. setgearbyclass copies the entries the current
       /// class may use into the 24 drag slots.
       /// </summary>
       public armor[] allarmor= new armor[0];
       public wargear[] allwargear= new wargear[0];
       /// <summary>
       /// attackingpowers is replaced by the attack style's own array in setupgearpanel, so its
       /// length comes from that style. The four icons show entries 0 to 3 where both exist.
       /// </summary>
       private UnityEngine.UI.RawImage[] attackpowerimg= new UnityEngine.UI.RawImage[4];
       private combatpower[] attackingpowers= new combatpower[4];
       /// <summary>
       /// Icon i shows movepowers[i + 1], so entry 0 of the style's moves is not shown.
       /// mouseovermove and mouseinfomove use the same offset so the clicked icon and the looked-up
       /// power agree.
       /// </summary>
       private UnityEngine.UI.RawImage[] movepowerimg= new UnityEngine.UI.RawImage[4];
       private combatpower[] movepowers= new combatpower[4];
       /// <summary>
       /// Slot index 0 is the right hand, 1 the left hand and 2 the armor, matching the names found
       /// in configgearpanel. slotequip remembers what each slot shows for mouseoverequipmentslot.
       /// </summary>
       private UnityEngine.UI.RawImage[] equipslotimg= new UnityEngine.UI.RawImage[3];
       private Equipment[] slotequip= new Equipment[3];
       private UnityEngine.UI.RawImage[] boosterslotimg= new UnityEngine.UI.RawImage[4];
       private combatpower[] boosterpowers= new combatpower[4];
       /// <summary>
       /// Three parallel arrays. Index i in each refers to the scene object "Draggable Inventory
       /// Panel i+1", its icon, and the equipment it currently holds.
       /// </summary>
       private UnityEngine.GameObject[] dragpanelobjects= new UnityEngine.GameObject[24];
       private UnityEngine.UI.RawImage[] dragpanelimg= new UnityEngine.UI.RawImage[24];
       private Equipment[] dragpanelequip= new Equipment[24];
       /// <summary>
       /// Screen rectangles of the three equipment slot icons. dragunderway and dropicon hit-test
       /// the pointer against them in slot order.
       /// </summary>
       private RectTransform[] gearslotrects= new RectTransform[3];

       //class panel UIs
       private Text classname;
       /// <summary>
       /// These class panel Texts are children 1 to 4 of ChooseClassPanel, bound by position in
       /// configclasspanel, so reordering those children breaks the mapping.
       /// </summary>
       private Text classdescription;
       private Text attackstyledescription;
       private Text movestyledescription;

       /// <summary>
       /// Bound by GameObject name in configgearpanel; the icon Images are child 0 of the named
       /// class icon objects.
       /// </summary>
       private Image invattackstyleimg;
       private Image invmovestyleimg;
       private Text movestyletxt;
       private Text attackstyletxt;
       private Text characterdetails;
       private Text powersummary;

       //Info Windows, GUIs and such
       private Text statinfotitle;
       /// <summary>
       /// Title icon of the stat window, shared by the attack, booster, move and bane views.
       /// </summary>
       private RawImage statintoicon;
       private Text statinfoupperleft;
       private Text statinfolowerleft;
       //   attack stat window
       private Text attackstatinfotext;
       //   move stat window
       private Text movestatinfotext;
       //   bane stat window
       private Text banestatinfotext;
       //   move info window on attack info
       private RawImage attackmoveimg;
       private Text attackmovedata;
       private Text baneinteractionstext;

    // we need to save off a bunch of info and cant save off the base data, so to keep it separate we save it off
    // here for now until a better solution comes along
    private combatpower powerbeingviewed;
    /// <summary>
    /// Set by setbaneinfo. clickbaneintertoggle reads its relation lists.
    /// </summary>
    private combatbane banebeingviewed;
    /// <summary>
    /// Row i of the bane clause display shows entry i of this list, and mouseinfoattackbane opens
    /// entry i, so the two must be replaced together.
    /// </summary>
    private List<banedata> infopanelcurrentbanedata;


       //Accessor Scripts
       private walkmaster walkscript;
       /// <summary>
       /// Filled in Awake only when a GameObject named "C1 Combat Master" exists; otherwise these
       /// stay null and the methods that use them would fail.
       /// </summary>
       [HideInInspector]  public combatmaster combatscript;
       [HideInInspector]  public managecombatgui combatguiscript;
       [HideInInspector]  public modelmanager modelscript;
       
       
    /// <summary>
    /// GameObject.Find only returns active objects. Each panel is therefore switched on, its
    /// widgets are looked up and cached, and then it is switched off again.
    /// </summary>
    void Awake()
    {
        walkscript = gameObject.GetComponent<walkmaster>();
        modelscript = gameObject.GetComponent<modelmanager>();

        // The combat scripts live on a separate named object rather than on this one.
        GameObject ocombat = GameObject.Find("C1 Combat Master");
        if (ocombat)
        {
            combatscript = ocombat.GetComponent<combatmaster>();
            combatguiscript = ocombat.GetComponent<managecombatgui>();
        }

        if (InfoPanel)
        {
            // The info panel is left active, so the scene opens with the info window showing. Its
            // first close starts character creation.
            InfoPanel.gameObject.SetActive(true);
        }

        if (ChooseClassPanel)
        {
            // The class panel is activated only for the lookup in configclasspanel and hidden
            // again right after.
            ChooseClassPanel.gameObject.SetActive(true);
            configclasspanel();
            ChooseClassPanel.gameObject.SetActive(false);
        }

        if (ChooseGearPanel)
        {
            ChooseGearPanel.gameObject.SetActive(true);
            configgearpanel();
            ChooseGearPanel.gameObject.SetActive(false);
        }

        // When StatInfoPanel is assigned, all four subpanel fields must be assigned too. They are
        // activated together because configstatinfopanels finds texts inside each of them.
        if (StatInfoPanel)
        {
            StatInfoPanel.gameObject.SetActive(true);
            Statattacksubtype.gameObject.SetActive(true);
            Statmovesubtype.gameObject.SetActive(true);
            Statbanesubtype.gameObject.SetActive(true);
            Statbaneclauses.gameObject.SetActive(true);
            configstatinfopanels();
            StatInfoPanel.gameObject.SetActive(false);
            Statattacksubtype.gameObject.SetActive(false);
            Statmovesubtype.gameObject.SetActive(false);
            Statbanesubtype.gameObject.SetActive(false);
            Statbaneclauses.gameObject.SetActive(false);
        }

    }
    
    void Update()
    {
              // Escape closes all three overlay windows at once. Each close also restores the walk
              // controls, except while a creation panel shows or before the first info close.
              if (Input.GetKeyDown(KeyCode.Escape))
              {                                 
                closeinfowindow();
                closestatinfowindow();
                closeturnorderinfo();
              }
              // If both buttons go down in the same frame, the right-button block runs second and
              // wins.
              if(Input.GetMouseButtonDown(0))
                {
                       bleftmouseclick =true;
                       brightmouseclick=false;
                }
                    if(Input.GetMouseButtonDown(1))
                   {
                       bleftmouseclick=false;
                       brightmouseclick=true;
                   }
    }
    
    public void mainguion()
    {
        MainGUIPanel.SetActive(true);
    }

    public void mainguioff()
    {
        MainGUIPanel.SetActive(false);
    }

    /// <summary>
    /// Fixed-index wrappers for UI buttons; indexes 0 to 3 go to selectpc(int).
    /// </summary>
    public void selectpcone()
    {
        selectpc(0);
    }

    public void selectpctwo()
    {
        selectpc(1);
    }
 
    public void selectpcthree()
    {
        selectpc(2);
    }
 
    public void selectpcfour()
    {
        selectpc(3);
    }

    /// <summary>
    /// The two branches exclude each other through combatmaster.bisincombat. In combat with combat
    /// controls on, the PC comes from walkscript.ocombatpcs; out of combat with travel controls on,
    /// it comes from ttravelpcs. In any other state the click does nothing.
    /// </summary>
    public void selectpc(int ipcnumber)
    {
        if(combatmaster.bisincombat && combatmaster.bcombatcontrolson)
        {
            GameObject opc = walkscript.ocombatpcs[ipcnumber];
            // The camera focus point is moved to the PC before walkmaster handles the selection.
            walkmaster.vfocus = opc.transform.position;
            walkscript.selectpc(opc);
        }
        
        if(!combatmaster.bisincombat && walkmaster.bttcontrolson)
        {
            GameObject opc = walkscript.ttravelpcs[ipcnumber].gameObject;
            walkmaster.vfocus = opc.transform.position;
            walkscript.selectpc(opc);
        }
    }

    /// <summary>
    /// Same gating as the index overload, but the caller supplies the GameObject directly.
    /// </summary>
    public void selectpc(GameObject opc)
    {
        if(combatmaster.bisincombat && combatmaster.bcombatcontrolson)
        {
            walkmaster.vfocus = opc.transform.position;
            walkscript.selectpc(opc);
        }
        
        if(!combatmaster.bisincombat && walkmaster.bttcontrolson)
        {
            walkmaster.vfocus = opc.transform.position;
            walkscript.selectpc(opc);
        }
    }

    /// <summary>
    /// Same control-state gating as selectpc, routed to walkscript.selectnpc.
    /// </summary>
    public void selectnpc(GameObject onpc)
    {
        print("select npc firing");
        if(combatmaster.bisincombat && combatmaster.bcombatcontrolson)
        {
            walkmaster.vfocus = onpc.transform.position;
            walkscript.selectnpc(onpc);
        }
        
        if(!combatmaster.bisincombat && walkmaster.bttcontrolson)
        {
            walkmaster.vfocus = onpc.transform.position;
            walkscript.selectnpc(onpc);
        }
    }
    
    /// <summary>
    /// Only characters with a charactercombatsheet react. Entering fades their combat HUD in and
    /// leaving fades it out; anything else is ignored.
    /// </summary>
    public void hovercharacter(GameObject ocharacter, bool bisover)
    {
        charactercombatsheet ofcharsheet= ocharacter.GetComponent<charactercombatsheet>();
        if(ofcharsheet)
        {
            if(bisover)
            {
                ofcharsheet.fadeincombathud(false);
            }
            else {
                ofcharsheet.fadeoutcombathud();
            }
         
        }
    }

    /// <summary>
    /// Fills the PC side of the combat GUI from the clicked object's TTPC. It relies on
    /// combatguiscript, which Awake sets only when the combat master object exists.
    /// </summary>
    public void selectnoncombatpc(GameObject opc)
    {
        TTPC tcpc=  opc.GetComponent<TTPC>();
        pcguidetails(tcpc);
    }

    public void selectnoncombatnpc(GameObject onpc)
    {
        TTNPC tnpc= onpc.GetComponent<TTNPC>();
        npcguidetails(tnpc);
    }


    /// <summary>
    /// checkcharlayout is called with the PC layout before the portrait, name and description
    /// fields are written.
    /// </summary>
    public void pcguidetails(TTPC clickedpc)
    {
        basecharacterinfo oscript= clickedpc.characterscript;
        combatguiscript.checkcharlayout(combatguiscript.pclayout);
        combatguiscript.pcportrait.mainTexture = oscript.txpcportrait; 
        combatguiscript.pcname.text= oscript.sname;
        combatguiscript.pcbox1.text= oscript.scbasedescript;
    }

    /// <summary>
    /// Mirror of pcguidetails for NPCs, using the NPC layout and fields.
    /// </summary>
    public void npcguidetails(TTNPC clickednpc)
    {
        basecharacterinfo oscript= clickednpc.characterscript;
        combatguiscript.checkcharlayout(combatguiscript.npclayout);
        combatguiscript.npcportrait.mainTexture = oscript.txpcportrait;
        combatguiscript.npcname.text = oscript.sname;
        combatguiscript.npcdesc.text = oscript.scbasedescript;
    }

       /// <summary>
       /// i counts 0 to 7 across both loops while j restarts at 0, so fighting toggles land in
       /// slots 0 to 3 and movement toggles in slots 4 to 7. The scene objects are found as "...
       /// Toggle 1" to "... Toggle 4".
       /// </summary>
       public void configclasspanel()
       {
        int i = 0; 

        for(int j=0; j < 4; j++)
        {
            GameObject objectstogetuielementsfrom= GameObject.Find("Fighting Style Toggle " + (j + 1));
            RectTransform childrenstogetuifrom= objectstogetuielementsfrom.GetComponent<RectTransform>();
            // The toggle layout is positional: child 1 is the off image, that image's child 0 is
            // the on image, child 2 the name and child 3 the short description.
            styleimgoff[i]= childrenstogetuifrom.GetChild(1).GetComponent<Image>();
            styleimgon[i]= styleimgoff[i].transform.GetChild(0).GetComponent<Image>();
            stylename[i] = objectstogetuielementsfrom.transform.GetChild(2).GetComponent<Text>();
            styledescription[i] = objectstogetuielementsfrom.transform.GetChild(3).GetComponent<Text>();
            populatefightbox(styleimgoff[i], styleimgon[i], stylename[i], styledescription[i], fstyles[j]);

            i++;
        }

        // Continues with i from 4, so movement-style widgets follow the fighting-style ones in the
        // shared arrays.
        for(int j=0; j<4; j++)
        {
            GameObject objectstogetuielementsfrom= GameObject.Find("Movement Style Toggle " + (j + 1));
            RectTransform childrenstogetuifrom= objectstogetuielementsfrom.GetComponent<RectTransform>();
            styleimgoff[i]= childrenstogetuifrom.GetChild(1).GetComponent<Image>();
            styleimgon[i]= styleimgoff[i].transform.GetChild(0).GetComponent<Image>();
            stylename[i] = objectstogetuielementsfrom.transform.GetChild(2).GetComponent<Text>();
            styledescription[i] = objectstogetuielementsfrom.transform.GetChild(3).GetComponent<Text>();
            populatemovebox(styleimgoff[i], styleimgon[i], stylename[i], styledescription[i], mstyles[j]);

            i++;
        }

        // Four class texts are bound by child position 1 to 4 of the class panel.
        RectTransform classpanelrecttransform= ChooseClassPanel.GetComponent<RectTransform>();
        classname = classpanelrecttransform.GetChild(1).GetComponent<Text>();
        classdescription = classpanelrecttransform.GetChild(2).GetComponent<Text>();
        attackstyledescription = classpanelrecttransform.GetChild(3).GetComponent<Text>();
        movestyledescription = classpanelrecttransform.GetChild(4).GetComponent<Text>();
       }

       /// <summary>
       /// The off and on images get the same portrait, so the toggle state changes only the visual
       /// treatment, not the picture.
       /// </summary>
       private void populatefightbox(Image styleimgoff, Image styleimgon, Text stylename, Text styledescription, combatstyle fstyle)
       {
            styleimgoff.sprite = fstyle.spriteportrait;
            styleimgon.sprite = fstyle.spriteportrait;
            stylename.text = fstyle.sname;
            styledescription.text = fstyle.sshortdescript;
       }

   /// <summary>
   /// Movement counterpart of populatefightbox, writing the same four widgets.
   /// </summary>
   private void populatemovebox(Image styleimgoff, Image styleimgon, Text stylename, Text styledescription,  movementstyle mstyle)
   {
            styleimgoff.sprite = mstyle.spriteportrait;
            styleimgon.sprite = mstyle.spriteportrait;
            stylename.text = mstyle.sname;
            styledescription.text = mstyle.sshortdescript;
   }


   /// <summary>
   /// Toggle numbers run 1 to 8. Numbers 1 to 4 pick fstyles[n - 1] and 5 to 8 pick mstyles[n - 5];
   /// for example toggle 6 selects mstyles[1] and shows its full description.
   /// </summary>
   public void clickclasstoggle(int iclasstoggleclicked)
   {
        print("This class toggle clicked! " + iclasstoggleclicked);
        if (iclasstoggleclicked < 5)
        {
            fstyleselected = fstyles[iclasstoggleclicked-1];
            attackstyledescription.text = fstyleselected.sfulldescript;
            walkscript.mainpc.newattackstyle(fstyleselected);
        }
        else
        {
            mstyleselected = mstyles[iclasstoggleclicked-5];
            movestyledescription.text = mstyleselected.sfulldescript;
            walkscript.mainpc.newmovestyle(mstyleselected);
        }

        // The class is resolved only once both a fighting and a movement style are chosen.
        // Re-clicking either kind re-runs the lookup with the new pair.
        if (mstyleselected && fstyleselected)
        {
            combatbooster thisclassbooster = null;
            // Searches the first four entries of the movement style's combostyles for the chosen
            // fighting style. The matching index selects the class in comboclass, so both arrays
            // must line up and hold at least four entries. If combostyles[2] is the chosen style,
            // comboclass[2] becomes the class.
            for (int i = 0; i < 4; i++)
            {
                if (mstyleselected.combostyles[i] == fstyleselected)
                {
                    thisclassbooster = mstyleselected.comboclass[i].classbooster;
                    classname.text = mstyleselected.comboclass[i].classname;
                    classdescription.text = mstyleselected.comboclass[i].classdescription;
                    // The accept button appears only after a matching class is found. With no
                    // match the class texts and button keep their earlier state.
                    AcceptClassButton.gameObject.SetActive(true);
                    Image classenabledimg = AcceptClassButton.GetChild(1).GetComponent<Image>();
                    classenabledimg.sprite = mstyleselected.comboclass[i].classsprite;
                    // The chosen class is pushed to the main PC; the gear filter later reads it
                    // through CombatClass.
                    walkscript.mainpc.newclass(mstyleselected.comboclass[i]);
                    break;
                }
            }
        }

    }

    /// <summary>
    /// The class panel is swapped for the gear panel. setupgearpanel needs the class set by
    /// clickclasstoggle because checkgearbyclass reads it. The PC is then spawned for the inventory
    /// view.
    /// </summary>
    public void cliackacceptclass()
    {
        ChooseClassPanel.gameObject.SetActive(false);
        AcceptClassButton.gameObject.SetActive(false);
        ChooseGearPanel.gameObject.SetActive(true);
        setupgearpanel();
        combatscript.spawncombatpcforinventory(walkscript.mainpc, walkscript.initialsceneview);
    }

    /// <summary>
    /// Hiding the gear accept button means gear must pass checkifenoughgear again after returning
    /// from class selection.
    /// </summary>
    public void clickbacktoclassselect()
    {
        ChooseClassPanel.gameObject.SetActive(true);
        AcceptClassButton.gameObject.SetActive(true);
        ChooseGearPanel.gameObject.SetActive(false);
        AcceptGearButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// The inventory PC is despawned before walkscript.ttstart begins normal travel.
    /// </summary>
    public void clickcharcreationdone()
    {
        ChooseGearPanel.gameObject.SetActive(false);
        AcceptGearButton.gameObject.SetActive(false);
        combatscript.despawncombatpcforinventory(walkscript.mainpc);
        print("charcreationdone clicked on ot ttstaert");
        walkscript.ttstart();
        
    }

    /// <summary>
    /// Called from closeinfowindow on its first run to begin character creation.
    /// </summary>
    public void infodonefirsttime()
    {
        ChooseClassPanel.gameObject.SetActive(true);
    }


    /// <summary>
    /// Runs from Awake while the gear panel is temporarily active. Every widget is found by
    /// GameObject name, and the three slot rectangles come from the slot icons bound here.
    /// </summary>
    public void configgearpanel()
    {
        GameObject scrollingpanels= GameObject.Find("Inventory Scroll Panel");
        characterdetails= GameObject.Find("Character Text").GetComponent<Text>();
        powersummary= GameObject.Find("Summary Text").GetComponent<Text>();
        movestyletxt= GameObject.Find("Movement Style Text").GetComponent<Text>();
        invmovestyleimg= GameObject.Find("Movement Class Icon").transform.GetChild(0).GetComponent<Image>();
        attackstyletxt = GameObject.Find("Combat Style Text").GetComponent<Text>();
        invattackstyleimg = GameObject.Find("Combat Class Icon").transform.GetChild(0).GetComponent<Image>();
        equipslotimg[0] = GameObject.Find("Equipment Slot Right Hand").transform.GetChild(0).GetComponent<UnityEngine.UI.RawImage>();
        equipslotimg[1] = GameObject.Find("Equipment Slot Left Hand").transform.GetChild(0).GetComponent<UnityEngine.UI.RawImage>();
        equipslotimg[2] = GameObject.Find("Equipment Slot Armor").transform.GetChild(0).GetComponent<UnityEngine.UI.RawImage>();
        setupstackoguiicons(attackpowerimg, "Combat Power Icon");
        setupstackoguiicons(movepowerimg, "Movement Power Icon");
        setupstackoguiicons(boosterslotimg, "Combat Booster");
        setupdraggableinvitems(dragpanelimg, dragpanelobjects, "Draggable Inventory Panel");
        gearslotrects[0]=  equipslotimg[0].rectTransform;
        gearslotrects[1]=  equipslotimg[1].rectTransform;
        gearslotrects[2]=  equipslotimg[2].rectTransform;

       }

       /// <summary>
       /// Records the equipment for mouseover lookups and picks the icon. Armor shows its booster's
       /// icon, and anything that is not armor is cast to wargear and shows its wargear texture.
       /// </summary>
       public void setgearslot(int islottoset, Equipment geartoset)
       {
        slotequip[islottoset] = geartoset;
        armor oarmor = geartoset as armor;
        if (oarmor)
        {
            equipslotimg[islottoset].texture = oarmor.armorbooster.txicon;
        }
        else
        {
            wargear owargear = geartoset as wargear;
            equipslotimg[islottoset].texture = owargear.txwargear;
        }
    }

    /// <summary>
    /// Two cursors walk allwargear and allarmor in lockstep, so usable wargear and armor
    /// interleave. Example: wargear [A usable, B not] and armor [X, Y usable] give slot 0 A, slot 1
    /// X, then B is skipped and Y goes to slot 2, leaving i at 3.
    /// </summary>
    private void setgearbyclass()
    {
        
        int iwargear = 0;
        int iarmor=0;
        int i=0;
     
        // A new pass starts only while drag slots remain and at least one list still has entries.
        while (i < dragpanelequip.Length && (iwargear < allwargear.Length || iarmor < allarmor.Length) )
        {
            // The slot is hidden first. If nothing usable is found in this pass, i does not
            // advance and the same slot is reused on the next pass.
            dragpanelobjects[i].SetActive(false);
            if (iwargear < allwargear.Length && checkgearbyclass(allwargear[iwargear]))
            {
                dragpanelobjects[i].SetActive(true);
                dragpanelequip[i] = allwargear[iwargear];
                dragpanelimg[i].texture = allwargear[iwargear].txwargear;
                i++;
            }
            if (iarmor < allarmor.Length &&checkgearbyclass(allarmor[iarmor]))
            {
                dragpanelobjects[i].SetActive(true);
                dragpanelequip[i] = allarmor[iarmor];
                dragpanelimg[i].texture = allarmor[iarmor].armorbooster.txicon;
                i++;
            }
            iwargear++;
            iarmor++;
        }

        // Every drag slot past the last filled one is hidden so stale items from an earlier class
        // do not show.
        while (i < dragpanelobjects.Length)
        {
            dragpanelobjects[i].SetActive(false);
            i++;
        }
    }

    /// <summary>
    /// Gear type NA is rejected and Unarmed or Any is accepted for any class. Otherwise the item
    /// must match the class group: the listed melee classes take Melee, the ranged ones Archer and
    /// the caster ones Mage. Example: a Ranger offered Melee gear gets false.
    /// </summary>
    private bool checkgearbyclass(Equipment geartocheck)
    {
        equipmenttype equipttypetocheck;
        armor potentialarmor = geartocheck as armor;
        if (potentialarmor)
        {
            equipttypetocheck = potentialarmor.thisequipmenttype;
        }
        else
        {
            wargear potentialwargear = geartocheck as wargear;
            equipttypetocheck = potentialwargear.thisequipmenttype;
        }

        // Reads the class set during class selection, so this must not run before a class is
        // chosen.
        cclass thispcclass = walkscript.mainpc.CombatClass.classval;
        //eqipment check
        if (equipttypetocheck == equipmenttype.NA)
        {
            return false;
        }
        if (equipttypetocheck == equipmenttype.Unarmed || equipttypetocheck == equipmenttype.Any)
        {
            return true;
        }

        // The single | evaluates every comparison, which gives the same result here as ||.
        if (thispcclass == cclass.Warrior | thispcclass == cclass.Fighter | thispcclass == cclass.Rogue | thispcclass == cclass.Berserker | thispcclass == cclass.PhaseBlade | thispcclass == cclass.Paladin | thispcclass == cclass.Zealot | thispcclass == cclass.Guardian | thispcclass == cclass.Wyrden)
        {
            if (equipttypetocheck == equipmenttype.Melee)
            {
                return true;
            }
        }

        if (thispcclass == cclass.Grenadier | thispcclass == cclass.Ranger | thispcclass == cclass.Seeker | thispcclass == cclass.VoidSniper)
        {
            if (equipttypetocheck == equipmenttype.Archer)
            {
                return true;
            }
        }

        if (thispcclass == cclass.Warmage | thispcclass == cclass.Sorcerer | thispcclass == cclass.Druid | thispcclass == cclass.Wizard)
        {
            if (equipttypetocheck == equipmenttype.Mage)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Starting gear is equipped first: the unarmed wargear in both hands (true for the right hand,
    /// matching slot 0 in dropicon) and the rags armor. The slot icons are then refreshed from the
    /// PC's wargear1, wargear2 and currentarmor fields.
    /// </summary>
    public void setupgearpanel()
    {
        Equipment ostartingarmor = walkscript.mainpc.modelscript.rags;
        armor oarmor = ostartingarmor as armor;
        wargear ostartingwarger= walkscript.mainpc.modelscript.unarmed;
        walkscript.mainpc.modelscript.newwargear(ostartingwarger,walkscript.mainpc,true);
        walkscript.mainpc.modelscript.newwargear(ostartingwarger,walkscript.mainpc,false);
        setgearslot(2, ostartingarmor);
        walkscript.mainpc.modelscript.newarmor(oarmor,walkscript.mainpc);
        // The character text shows the class name and its description on two lines.
        characterdetails.text = walkscript.mainpc.CombatClass.classname+"\n"+walkscript.mainpc.CombatClass.classdescription ;
        setgearslot(0, walkscript.mainpc.wargear1 );
        setgearslot (1,walkscript.mainpc.wargear2);
        setgearslot(2,walkscript.mainpc.currentarmor);
        // The drag list is rebuilt for the current class each time the gear panel opens.
        setgearbyclass();
        // The booster row shows the PC's boosters, one an icon; an empty booster slot shows none.
        boosterpowers = walkscript.mainpc.boosters;
        for (int i = 0; i < boosterslotimg.Length && i < boosterpowers.Length; i++)
        {
            boosterslotimg[i].texture = boosterpowers[i] ? boosterpowers[i].txicon : null;
        }

        print(invattackstyleimg+" "+walkscript.mainpc.attackstyle.spriteportrait);
        invattackstyleimg.sprite = walkscript.mainpc.attackstyle.spriteportrait;
        // The attack icons are bounded by both array lengths, and a null power clears its icon.
        attackingpowers = walkscript.mainpc.attackstyle.attacks;
        attackstyletxt.text = walkscript.mainpc.attackstyle.sname;
        for (int i = 0; i < attackpowerimg.Length && i < attackingpowers.Length; i++)
        {
            attackpowerimg[i].texture = attackingpowers[i] ? attackingpowers[i].txicon : null;
        }

        invmovestyleimg.sprite = walkscript.mainpc.movestyle.spriteportrait;
        movepowers = walkscript.mainpc.movestyle.moves;
        movestyletxt.text = walkscript.mainpc.movestyle.sname;
        // This loop is bounded only by the four icons and reads moves[i + 1]. The movement style's
        // moves array therefore needs at least five entries, with entries 1 to 4 non-null.
        for (int i = 0; i < movepowerimg.Length; i++)
        {
            movepowerimg[i].texture = movepowers[i+1].txicon;
        }
    }

    /// <summary>
    /// Finds "name 1" to "name n", where n is the array length, and caches each one's child 0
    /// RawImage.
    /// </summary>
    private void setupstackoguiicons(UnityEngine.UI.RawImage[] arraytosetup, string sbasesearchname)
    {
        for(int i = 0; i < arraytosetup.Length; i++)
        {
            GameObject objectstogetuielementsfrom = GameObject.Find(sbasesearchname+" " + (i + 1));
            RectTransform childrenstogetuifrom = objectstogetuielementsfrom.GetComponent<RectTransform>();
            arraytosetup[i] = childrenstogetuifrom.GetChild(0).GetComponent<UnityEngine.UI.RawImage>();
        }
    }

    /// <summary>
    /// Like setupstackoguiicons, but also keeps the panel object so setgearbyclass can show or hide
    /// it. The icon sits two levels down, at child 0 of child 0.
    /// </summary>
    private void setupdraggableinvitems(UnityEngine.UI.RawImage[] arraytosetup, GameObject[] objectarraytosetup,  string sbasesearchname)
    {
        for (int i = 0; i < arraytosetup.Length; i++)
        {
            GameObject objectstogetuielementsfrom = GameObject.Find(sbasesearchname + " " + (i + 1));
            objectarraytosetup[i] = objectstogetuielementsfrom;
            RectTransform childrenstogetuifrom = objectstogetuielementsfrom.GetComponent<RectTransform>();
            arraytosetup[i] = childrenstogetuifrom.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.RawImage>();

        }
    }

    /// <summary>
    /// 1 passes true to modelscript.gender; any other value passes false.
    /// </summary>
    public void clickgendertoggle(int igender)
    {
        if (igender == 1)
        {
            modelscript.gender(walkscript.mainpc,true); 
        }
        else
        {
            modelscript.gender(walkscript.mainpc,false);
        }
    }

    /// <summary>
    /// The name is written both to the PC data and to the PcDialogue override on its travel object,
    /// so dialogue uses the new name.
    /// </summary>
    public void changename(string snewname)
    {
        walkscript.mainpc.sname = snewname;
        walkscript.mainpc.ttpcscript.GetComponent<PcDialogue>().overrideName = snewname;
    }

    //called while drag is going on
    public void dragunderway(int idraggableicon, PointerEventData data)
    {
        // Highlights the Button parent of each slot under the pointer by selecting it. If several
        // slots contain the point, the last one in the loop stays selected.
        for(int i = 0; i < gearslotrects.Length; i++)
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(gearslotrects[i], data.position))
            {
                Button parentbutton=  gearslotrects[i].parent.GetComponent<Button>();
                parentbutton.Select();
            }
        }
    }

    /// <summary>
    /// Tries the slots in order and stops at the first one that contains the pointer and accepts
    /// the item. Hand slots 0 and 1 take non-armor gear and slot 2 takes armor; armor over a hand
    /// slot falls through to the later slots.
    /// </summary>
    public void dropicon(int idraggableicon, PointerEventData data)
    {
        Equipment odraggingequip = dragpanelequip[idraggableicon];
        for (int i = 0; i < gearslotrects.Length; i++)
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(gearslotrects[i], data.position))
            {
                armor owearingarmor = odraggingequip as armor;
                
                // A refused weapon returns at once, so no later slot is tried. Example: a Bow
                // dropped on slot 0 is refused, while the same Bow on slot 1 is equipped to the
                // left hand.
                if (i < 2 && owearingarmor == null)
                {
                    wargear owearingweapon = odraggingequip as wargear;
                    if (i == 0 && owearingweapon.thiswargeartype == wargeartypes.Shield)
                    {
                        return;
                    }
                    if (i == 0 && owearingweapon.thiswargeartype == wargeartypes.Bow)
                    {
                        return;
                    }
                    if (i == 1 && owearingweapon.thiswargeartype == wargeartypes.ArrowQuiver)
                    {
                        return;
                    }
                    // newwargear changes the model and sets the slot image of the hand the weapon
                    // lands in.
                    if (i == 0)
                    {
                        walkscript.mainpc.modelscript.newwargear(owearingweapon, walkscript.mainpc, true);
                    }
                    else
                    {
                        walkscript.mainpc.modelscript.newwargear(owearingweapon, walkscript.mainpc, false);
                    }
                    refreshboosters();
                    checkifenoughgear();
                    break;
                }
                // Armor goes through setgearslot directly and then to the model, unlike the hand
                // path.
                if (i == 2 && owearingarmor != null)
                {
                    setgearslot(i, odraggingequip);
                    walkscript.mainpc.modelscript.newarmor(owearingarmor, walkscript.mainpc);
                    refreshboosters();
                    checkifenoughgear();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Shows the accept button when the armor type is not NA and, for the BowArrow style, both
    /// wargear pieces are Archer type. Example: BowArrow with wargear2 Unarmed returns early. The
    /// method only shows the button and never hides it.
    /// </summary>
    private void checkifenoughgear()
    {
        if (walkscript.mainpc.currentarmor.thisequipmenttype == equipmenttype.NA)
        {
            return;
        }

        if (walkscript.mainpc.FightingStyle == WeaponStyles.BowArrow)
        {
            if (walkscript.mainpc.wargear1.thisequipmenttype != equipmenttype.Archer | walkscript.mainpc.wargear2.thisequipmenttype != equipmenttype.Archer)
            {
                return;
            }
        }
        
        AcceptGearButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Boosters come from the PC after a gear change. The loop is bounded by both lengths, and
    /// empty entries clear their icon.
    /// </summary>
    private void refreshboosters()
    {
        boosterpowers = walkscript.mainpc.boosters;
        for (int i = 0; i < boosterslotimg.Length && i < boosterpowers.Length; i++)
        {
            boosterslotimg[i].texture = boosterpowers[i] ? boosterpowers[i].txicon : null;
        }
    }

    /// <summary>
    /// Index 0 to 2 selects the right hand, left hand or armor slot.
    /// </summary>
    public void mouseoverequipmentslot(int igearinfoindex)
    {
        Equipment tempequip= slotequip[igearinfoindex];
        mouseoverequipment(tempequip);
    }

    /// <summary>
    /// Index into the 24 drag slots. A slot not yet filled by setgearbyclass holds null, which
    /// mouseoverequipment ignores.
    /// </summary>
    public void mouseoverequipmentlist(int idraggableindex)
    {
        Equipment tempequip = dragpanelequip[idraggableindex];
        mouseoverequipment(tempequip);
    }

    /// <summary>
    /// Null equipment leaves the summary text unchanged. Armor shows only its booster, with no name
    /// line.
    /// </summary>
    public void mouseoverequipment(Equipment thisequipment)
    {
        combatbooster firstbooster = null;
        combatbooster secondbooster = null;
        string sname=string.Empty;
        if(thisequipment==null)
        {
            return;
        }
        armor potentiaearmor= thisequipment as armor;
        if(potentiaearmor!=null)
            {
            firstbooster = potentiaearmor.armorbooster;
            sname=string.Empty;
            }

        else {
            wargear owargear= thisequipment as wargear;
              sname= owargear.swargearname;
              firstbooster= owargear.firstbooster;
              secondbooster= owargear.secondbooster;
              // The wargear name line appears only when a second booster exists. Example: a weapon
              // with one booster shows just "booster: short desc".
              if(secondbooster==null)
              {
                sname = string.Empty;
              }
            }


        mouseovericoninfo(sname, firstbooster,secondbooster,string.Empty);
            

    }

    /// <summary>
    /// Attack icons map directly onto attackingpowers; move icons use the +1 offset from
    /// setupgearpanel.
    /// </summary>
    public void mouseoverattack(int ipowerindex)
    {
        combatpower thispower= attackingpowers[ipowerindex];
        mouseoverpower(thispower);

    }
   public void mouseovermove(int ipowerindex)
    {
        combatpower thispower= movepowers[ipowerindex+1];
        mouseoverpower(thispower);

    }
   public void mouseoverbooster(int ipowerindex)
    {
        combatpower thispower= boosterpowers[ipowerindex];
        mouseoverpower(thispower);
    }

    /// <summary>
    /// Power tooltips have no name line and end with a hint that a click opens the full info.
    /// </summary>
    public void mouseoverpower(combatpower thispower)
    {
        string sname= string.Empty;
        string send= "Click icon for full info";
        mouseovericoninfo(sname,thispower,null,send);
    }

    //move info window.

    //can pull from the move from attack power
    public void mouseinfoattack(int ipowerindex)
    {
        combatpower thispower= attackingpowers[ipowerindex];
        setupstatwindow(thispower);
    }

    public void mouseinfomove(int ipowerindex)
    {
        // Same +1 offset as the move icons, so the click opens the move whose icon was shown.
        combatpower thispower= movepowers[ipowerindex+1];
        setupstatwindow(thispower);
    }
       
    public void mouseinfobooster(int ipowerindex)
    {
        combatpower thispower= boosterpowers[ipowerindex];
        setupstatwindow(thispower);
    }

    /// <summary>
    /// Opens the move attached to the attack currently shown. Through setupstatwindow this replaces
    /// powerbeingviewed with that move.
    /// </summary>
    public void mouseinfoattackmove()
    {
       combatattack thisattack = powerbeingviewed as combatattack;
        setupstatwindow(thisattack.attackmove);
    }

    /// <summary>
    /// iindex is the clause row number; it matches the list position because rows are filled from
    /// infopanelcurrentbanedata in order.
    /// </summary>
    public void mouseinfoattackbane(int iindex)
    {
        banedata banetoinfo= infopanelcurrentbanedata[iindex];
        setupstatwindow(banetoinfo);
    }

    //style icons
    public void mouseovermovestyleicon()
    {
        // These style and class mouseovers write full descriptions into the same summary Text that
        // mouseoffinfoicon resets.
        powersummary.text = walkscript.mainpc.movestyle.sfulldescript;
    }

    public void mouseoverattackstyleicon()
    {
        powersummary.text = walkscript.mainpc.attackstyle.sfulldescript;
    }

    public void mouseoverclassicon()
    {
        powersummary.text = walkscript.mainpc.CombatClass.classdescription;
    }

    public void mouseoffinfoicon()
    {
        powersummary.text = "Choose equipment and review powers. Mouseover the icons to see what different options can do.";
    }

    /// <summary>
    /// Builds the summary as an optional name line, then "name: short desc" for power1, an optional
    /// second power line and an optional trailer. Example: "Axe" with boosters B1 and B2 and no
    /// trailer gives "Axe\nB1: d1\nB2: d2". power1 must not be null.
    /// </summary>
    private void mouseovericoninfo(string sname, combatpower power1, combatpower power2, string send)
    {
        if (sname != string.Empty)
        {
            sname = sname + "\n";
        }
        string infotoshow = sname + power1.sname + ": " + power1.sshortdesc;
        if (power2)
        {
            infotoshow = infotoshow + "\n" + power2.sname + ": " + power2.sshortdesc;
        }

        if (send != string.Empty)
        {
            infotoshow = infotoshow + "\n" + send;
        }

        powersummary.text = infotoshow;

    }

    //info window.
    public void closeinfowindow()
    {
       // The NGUI root and info button come back whichever branch runs below.
       nguiroot.SetActive(true);
       InfoPanel.gameObject.SetActive(false); 
       InfoButton.gameObject.SetActive(true);
       // On the first close the flag is set and the class panel opens, with the walk controls left
       // off. Later closes restore the controls unless a creation panel is showing.
       if (!binfoalreadyclosed)
        {
            binfoalreadyclosed = true;
            infodonefirsttime();
        }

        else if (!bcreationshowing)
        {
            walkmaster.bisOvergui = false;
            walkmaster.bttcontrolson = true;
        } 
    }

    // The class and gear panels cover the screen while the character is made.
    private bool bcreationshowing { get { return (ChooseClassPanel && ChooseClassPanel.gameObject.activeSelf) || (ChooseGearPanel && ChooseGearPanel.gameObject.activeSelf); } }

    /// <summary>
    /// Blocks walking and hides the NGUI root while the info panel is up; closeinfowindow undoes
    /// this.
    /// </summary>
    public void openinfowindow()
    {
        walkmaster.bisOvergui= true;
        walkmaster.bttcontrolson= false;
        nguiroot.SetActive(false);
       InfoPanel.gameObject.SetActive(true);
       InfoButton.gameObject.SetActive(false);

    }
    //turnorder Info Window
    public void turnorderinfo()
    {
        // Same control lock as openinfowindow, but for the turn-order panel.
        walkmaster.bisOvergui= true;
        walkmaster.bttcontrolson= false;
        TurnInfoPanel.gameObject.SetActive(true);
        nguiroot.SetActive(false);
    }

    public void closeturnorderinfo()
    {
        // Restores the controls whenever no creation panel shows, without the first-close check
        // that closestatinfowindow makes.
        if (!bcreationshowing)
        {
        walkmaster.bisOvergui= false;
        walkmaster.bttcontrolson= true;
        }
        TurnInfoPanel.gameObject.SetActive(false);
        nguiroot.SetActive(true);
    }

    //stat window

    public void closestatinfowindow()
    {
        // The NGUI root returns even when the controls stay locked.
        nguiroot.SetActive(true);
        StatInfoPanel.gameObject.SetActive(false);
        // The controls are restored only after the info window has been closed once and while no
        // creation panel shows, so the stat window cannot re-enable them during the first-time flow.
        if (binfoalreadyclosed && !bcreationshowing)
        {
        walkmaster.bisOvergui = false;
        print("close stat info window: " + walkmaster.bisOvergui);
        walkmaster.bttcontrolson = true;
        }
    }

    public void openstatinfowindow()
    {
        // Any setupstatwindow call opens the window through here, so viewing a power also locks
        // the walk controls.
        nguiroot.SetActive(false);
        StatInfoPanel.gameObject.SetActive(true);
        walkmaster.bisOvergui = true;
        walkmaster.bttcontrolson = false;
    }

    /// <summary>
    /// Records the power, hides every subpanel and clause row, then shows one subpanel by runtime
    /// type. combatbooster is tested before combatmove, and any other power is cast to
    /// combatattack. Boosters reuse the attack subpanel.
    /// </summary>
    public void setupstatwindow(combatpower thispower)
    {
            powerbeingviewed= thispower;
            openstatinfowindow();
            Statattacksubtype.gameObject.SetActive(false);
            Statmovesubtype.gameObject.SetActive(false);
            Statbanesubtype.gameObject.SetActive(false);
            Statbaneclauses.gameObject.SetActive(true);
            // The clause rows are cleared first so the set*info method shows only the rows it
            // fills for this power.
            foreach (GameObject baneclauseinfo in baneclauseinfos)
            {
                baneclauseinfo.SetActive(false);
            }
                if (thispower is combatbooster)
                {
                    Statattacksubtype.gameObject.SetActive(true);
                    setboosterinfo(thispower as combatbooster);
                }
                else if (thispower is combatmove)
                {
                Statmovesubtype.gameObject.SetActive(true);
                    setmoveinfo(thispower as combatmove);
                }
                else
                {
                Statattacksubtype.gameObject.SetActive(true);
                    setattackinfo(thispower as combatattack);
                }

    }

    /// <summary>
    /// Opening a bane leaves powerbeingviewed unchanged; the argument is cast to combatbane for
    /// setbaneinfo, which also clears the clause rows.
    /// </summary>
    public void setupstatwindow(banedata thisbane)
    {
        openstatinfowindow();
        Statbaneclauses.gameObject.SetActive(true);
            Statattacksubtype.gameObject.SetActive(false);
            Statmovesubtype.gameObject.SetActive(false);
            Statbanesubtype.gameObject.SetActive(true);

        setbaneinfo(thisbane as combatbane);
    }

       /// <summary>
       /// The five clause rows are appended in order, so indices 0 to 4 match "Bane Clause 1" to
       /// "5". Each call adds five more entries, which is why it runs once from Awake.
       /// </summary>
       private void configstatinfopanels()
       {
        statinfotitle = GameObject.Find("Stat Info Title Text").GetComponent<Text>();
        statintoicon = GameObject.Find("Stat Info Title Icon").GetComponent<RawImage>();
        statinfoupperleft = GameObject.Find("Stat Info Upper Left Text").GetComponent<Text>();
        statinfolowerleft = GameObject.Find("Stat Info Lower Left Text").GetComponent<Text>();
        baneclauseinfos.Add(GameObject.Find("Bane Clause 1"));
        baneclauseimgs.Add(GameObject.Find("Bane Clause Info Icon 1").GetComponent<RawImage>());
        baneclausetext.Add(GameObject.Find("Bane Clause Info Text 1").GetComponent<Text>());
        baneclauseinfos.Add(GameObject.Find("Bane Clause 2"));
        baneclauseimgs.Add(GameObject.Find("Bane Clause Info Icon 2").GetComponent<RawImage>());
        baneclausetext.Add(GameObject.Find("Bane Clause Info Text 2").GetComponent<Text>());
        baneclauseinfos.Add(GameObject.Find("Bane Clause 3"));
        baneclauseimgs.Add(GameObject.Find("Bane Clause Info Icon 3").GetComponent<RawImage>());
        baneclausetext.Add(GameObject.Find("Bane Clause Info Text 3").GetComponent<Text>());
        baneclauseinfos.Add(GameObject.Find("Bane Clause 4"));
        baneclauseimgs.Add(GameObject.Find("Bane Clause Info Icon 4").GetComponent<RawImage>());
        baneclausetext.Add(GameObject.Find("Bane Clause Info Text 4").GetComponent<Text>());
        baneclauseinfos.Add(GameObject.Find("Bane Clause 5"));
        baneclauseimgs.Add(GameObject.Find("Bane Clause Info Icon 5").GetComponent<RawImage>());
        baneclausetext.Add(GameObject.Find("Bane Clause Info Text 5").GetComponent<Text>());
        
        configattackinfopanel();
        configmoveinfopanel();
        configbaneinfopanel();
    }

    private void configattackinfopanel()
    {
        // The attack subpanel also holds the attached-move row, whose parent object is toggled in
        // setattackinfo and setboosterinfo.
        attackstatinfotext= GameObject.Find("Attack Stat Info Text").GetComponent<Text>();
        attackmoveimg= GameObject.Find("Attack Move Info Icon").GetComponent<RawImage>();
        attackmovedata = GameObject.Find("Attack Move Info Text").GetComponent<Text>();
    }


    private void configmoveinfopanel()
    {
        movestatinfotext= GameObject.Find("Move Stat Info Text").GetComponent<Text>();
    }

    private void configbaneinfopanel()
    {
        // Both bane texts live in the bane subpanel that Awake activates before this lookup.
        baneinteractionstext= GameObject.Find("Bane Interactions Info Text").GetComponent<Text>();
        banestatinfotext= GameObject.Find("Bane Stat Info Text").GetComponent<Text>();
    }

    private void setattackinfo(combatattack thisattack)
    {
        // The attached-move row is hidden first and shown again only when the attack has a move.
        attackmovedata.transform.parent.gameObject.SetActive(false);
         statinfotitle.text = "Attack Power: "+ thisattack.sname;
         statintoicon.texture= thisattack.txicon;
         statinfoupperleft.text= thisattack.sshortdesc;
         statinfolowerleft.text=thisattack.sflavquote;
         attackstatinfotext.text= thisattack.powerinfo();
         if(thisattack.attackmove)
         {
            attackmovedata.transform.parent.gameObject.SetActive(true);
            attackmoveimg.texture = thisattack.attackmove.txicon;
            attackmovedata.text = thisattack.attackmove.sname + ": "+thisattack.attackmove.sshortdesc;
           
         }
      
         //the contents of banelist: array used to get these banedata objects from the clauseaddbane objects is split out into
         //1- bane info stored in the clauseaddbane object, 2- bane data 
         infopanelcurrentbanedata = new List<banedata>();
         List<string> tempstringlist = new List<string>();
         // Only combatclauseaddbane entries contribute. Each one yields a text array and a
         // banedata array, appended in parallel, so row i's text must line up with bane i.
         foreach(combatclauseaddbane bane in thisattack.banelist.OfType<combatclauseaddbane>())
         {
            banedata[] thesebanes;
            string[] sbanetxt;
            bane.inflictedbanesinfo(out sbanetxt, out thesebanes);
            foreach(banedata thisbane in thesebanes)
            {
                infopanelcurrentbanedata.Add(thisbane);
            }
            foreach(string sinfo in sbanetxt)
            {
                tempstringlist.Add(sinfo);
            }
         }
 
        // At most five rows exist. Example: clauses giving 2 and 4 banes fill rows 0 to 4, while
        // the sixth stays in the list without a row.
        for (int i = 0; i < infopanelcurrentbanedata.Count && i < 5; i++)
        {
             baneclauseinfos[i].SetActive(true);
              baneclauseimgs[i].texture = infopanelcurrentbanedata[i].tbanepic;
              baneclausetext[i].text = tempstringlist[i];
        }
    }

    /// <summary>
    /// Same flow as setattackinfo, with a Booster title and the booster's attached move and bane
    /// clauses.
    /// </summary>
    private void setboosterinfo(combatbooster thisbooster)
    {
        attackmovedata.transform.parent.gameObject.SetActive(false);
         statinfotitle.text = "Booster Power: "+ thisbooster.sname;
         statintoicon.texture= thisbooster.txicon;
         statinfoupperleft.text= thisbooster.sshortdesc;
         statinfolowerleft.text=thisbooster.sflavquote;
         attackstatinfotext.text= thisbooster.powerinfo();
         if(thisbooster.attackmove)
         {
            attackmovedata.transform.parent.gameObject.SetActive(true);
            attackmoveimg.texture = thisbooster.attackmove.txicon;
            attackmovedata.text = thisbooster.attackmove.sname + ": "+thisbooster.attackmove.sshortdesc;
         }

          //the contents of banelist: array used to get these banedata objects from the clauseaddbane objects is split out into
         //1- bane info stored in the clauseaddbane object, 2- bane data 
         infopanelcurrentbanedata = new List<banedata>();
         List<string> tempstringlist = new List<string>();
         foreach(combatclauseaddbane bane in thisbooster.banelist.OfType<combatclauseaddbane>())
         {
            banedata[] thesebanes;
            string[] sbanetxt;
            bane.inflictedbanesinfo(out sbanetxt, out thesebanes);
            foreach(banedata thisbane in thesebanes)
            {
                infopanelcurrentbanedata.Add(thisbane);
            }
            foreach(string sinfo in sbanetxt)
            {
                tempstringlist.Add(sinfo);
            }
         }
 
        // Capped at the five clause rows, as in setattackinfo.
        for (int i = 0; i < infopanelcurrentbanedata.Count && i < 5; i++)
        {
            baneclauseinfos[i].SetActive(true);
             baneclauseimgs[i].texture = infopanelcurrentbanedata[i].tbanepic;
              baneclausetext[i].text = tempstringlist[i];
        }
    }

    /// <summary>
    /// Uses the move subpanel's stat text; the attached-move row lives in the hidden attack
    /// subpanel, so it is not touched here.
    /// </summary>
    private void setmoveinfo(combatmove thismove)
    {
        statinfotitle.text = "Move Power: "+ thismove.sname;
         statintoicon.texture= thismove.txicon;
         statinfoupperleft.text= thismove.sshortdesc;
         statinfolowerleft.text=thismove.sflavquote;
         movestatinfotext.text= thismove.powerinfo();

         //the contents of banelist: array used to get these banedata objects from the clauseaddbane objects is split out into
         //1- bane info stored in the clauseaddbane object, 2- bane data 
         infopanelcurrentbanedata = new List<banedata>();
         List<string> tempstringlist = new List<string>();
         int i = 0;
         // Non-bane clauses are skipped with continue while i still advances, keeping
         // reactiongrids[i] aligned with reactionclauselist[i].
         for (; i < thismove.reactionclauselist.Length; i++)
         {
            combatclauseaddbane bane = thismove.reactionclauselist[i] as combatclauseaddbane;
            if (bane == null) { continue; }
            banedata[] thesebanes;
            string[] sbanetxt;
            bane.inflictedbanesinfo(out sbanetxt, out thesebanes);
            // Each clause's reaction grid is prefixed to its bane texts, giving rows of the form
            // "grid info".
            string sreact = thismove.reactiongrids[i].ToString();
            foreach(banedata thisbane in thesebanes)
            {
                infopanelcurrentbanedata.Add(thisbane);
            }
            foreach(string sinfo in sbanetxt)
            {
                tempstringlist.Add(sreact +" "+ sinfo);
            }
         }
        // i is reset and reused for the display loop, capped at five rows.
        for (i = 0; i < infopanelcurrentbanedata.Count && i < 5; i++)
        {
             baneclauseinfos[i].SetActive(true);
              baneclauseimgs[i].texture = infopanelcurrentbanedata[i].tbanepic;
              baneclausetext[i].text = tempstringlist[i];
        }
    }

    /// <summary>
    /// Stores the bane for clickbaneintertoggle and fills the bane subpanel. The clause rows are
    /// hidden until a relation toggle is clicked.
    /// </summary>
    private void setbaneinfo(combatbane thisbane)
    {
        banebeingviewed= thisbane;
        baneinteractionstext.text= "Banes and Boons interact and combo with each other in various ways. Click the buttons below to see info on this here and in the colum to the right.";
         if (thisbane.bisBoon)
         {
             statinfotitle.text = "Boon: "+ thisbane.sbanename;
         }
         else
         {
             statinfotitle.text = "Bane: "+ thisbane.sbanename;
         }
         statintoicon.texture = thisbane.tbanepic;
         statinfoupperleft.text= thisbane.sbanedescription;
         statinfolowerleft.text=thisbane.sbaneflav;
          banestatinfotext.text= thisbane.baneinfo();
          foreach (GameObject baneclauseinfo in baneclauseinfos)
          {
              baneclauseinfo.SetActive(false);
          } 
    }

    /// <summary>
    /// Toggles 1 to 8 each load one relation list of banebeingviewed into infopanelcurrentbanedata,
    /// set an explanation, and set a suffix that turns each row into a sentence. Example: toggle 1
    /// with bane X shows a resisting bane Y as "Y resists X". Any other number leaves the list as
    /// it was, with an empty suffix.
    /// </summary>
    public void clickbaneintertoggle(int itoggle)
    {
        string sclause = string.Empty;
        if (itoggle == 1)
        {
            // The list reference is shared rather than copied, and it must not be null because
            // Count is read right away.
            infopanelcurrentbanedata = banebeingviewed.resistantbanes;
            if (infopanelcurrentbanedata.Count == 0)
            {
                baneinteractionstext.text = banebeingviewed.sbanename + " is not resisted by any known banes.";
            }
            else
            {
                baneinteractionstext.text = banebeingviewed.sbanename + " is resised by these banes- if they're already in on the target, it won't be placed at all!";
            }
            sclause = " resists " + banebeingviewed.sbanename;
        }
        
        if (itoggle == 2)
        {
            infopanelcurrentbanedata = banebeingviewed.removedbanes;
            if (infopanelcurrentbanedata.Count == 0)
            {
                baneinteractionstext.text = banebeingviewed.sbanename + " does not remove any known banes.";
            }
            else
            {
                baneinteractionstext.text = banebeingviewed.sbanename + " removes the first of thse banes that it finds on the target, erasing them completly!";
            }
            sclause = " is removed by " + banebeingviewed.sbanename;
        }

        if (itoggle == 3)
        {
            infopanelcurrentbanedata = banebeingviewed.upgradingbanes;
            if (infopanelcurrentbanedata.Count == 0)
            {
                baneinteractionstext.text = banebeingviewed.sbanename + " Is not upgraded by any known banes.";
            }
            else
            {
                baneinteractionstext.text = banebeingviewed.sbanename + " is upgraded if it's placed on a target that has one of these banes.";
            }
            sclause = " upgrades " + banebeingviewed.sbanename;
        }

        if (itoggle == 4)
        {
            infopanelcurrentbanedata = banebeingviewed.upgradebanes;
            if (infopanelcurrentbanedata.Count == 0)
            {
                baneinteractionstext.text = banebeingviewed.sbanename + " is not upgraded to any known banes.";
            }
            else
            {
                baneinteractionstext.text = banebeingviewed.sbanename + " is upgraded to this bane if an upgrade is triggered by a specified bane.";
            }
            sclause = " results from an upgrade to " + banebeingviewed.sbanename;
        }

        if (itoggle == 5)
        {
            infopanelcurrentbanedata = banebeingviewed.resistedbanes;
            if (infopanelcurrentbanedata.Count == 0)
            {
                baneinteractionstext.text = banebeingviewed.sbanename + " does not resist any known banes.";
            }
            else
            {
                baneinteractionstext.text = banebeingviewed.sbanename + " resists these banes if they're inflicted after it is placed, preventing them from being placed.";
            }
            sclause = " is resisted by " + banebeingviewed.sbanename;
        }

        if (itoggle == 6)
        {
            infopanelcurrentbanedata = banebeingviewed.removingbanes;
            if (infopanelcurrentbanedata.Count == 0)
            {
                baneinteractionstext.text = banebeingviewed.sbanename + " is not removed by any known banes.";
            }
            else
            {
                baneinteractionstext.text = banebeingviewed.sbanename + " is removed if one of these banes is placed on the target after it.";
            }
            sclause = " removes " + banebeingviewed.sbanename;
        }

        if (itoggle == 7)
        {
            infopanelcurrentbanedata = banebeingviewed.upgradedbanes;
            if (infopanelcurrentbanedata.Count == 0)
            {
                baneinteractionstext.text = banebeingviewed.sbanename + " does not upgrade any known banes.";
            }
            else
            {
                baneinteractionstext.text = banebeingviewed.sbanename + " upgrades these banes if they're placed on a target which already has it.";
            }
            sclause = " is upgraded by " + banebeingviewed.sbanename;
        }

        if (itoggle == 8)
        {
            infopanelcurrentbanedata = banebeingviewed.upgradeablebanes;
            if (infopanelcurrentbanedata.Count == 0)
            {
                baneinteractionstext.text = "No known banes are upgraded to " + banebeingviewed.sbanename;
            }
            else
            {
                baneinteractionstext.text = "Another bane can be upgraded to " + banebeingviewed.sbanename + " if an upgrade is triggered by a spcified bane.";
            }
            sclause = " is upgraded to " + banebeingviewed.sbanename;
        }


        // Rows are cleared and refilled from the new list, so mouseinfoattackbane now opens these
        // banes.
        foreach (GameObject baneclauseinfo in baneclauseinfos)
        {
            baneclauseinfo.SetActive(false);
        }
        // Shows up to five related banes, each name followed by the relation suffix.
        for (int i = 0; i < infopanelcurrentbanedata.Count && i < 5; i++)
        {
            baneclauseinfos[i].SetActive(true);
            baneclauseimgs[i].texture = infopanelcurrentbanedata[i].tbanepic;
            baneclausetext[i].text = infopanelcurrentbanedata[i].sbanename + sclause;
        }
        
    }

    //final gui
    public void quitdemo()
    {
        // Application.Quit has no effect while running in the editor.
        Application.Quit();
    }
    
    public void reloaddemo()
    {
        // Loads the scene at build index 0, restarting from the first scene.
        Application.LoadLevel(0);
    }
    //end final gui
}
