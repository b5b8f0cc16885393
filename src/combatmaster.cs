/*
 * Runs a turn-based grid combat encounter. begincombat swaps each travel model for its combat
 * model and sends "Begin Combat" to the PlayMaker FSM on this GameObject. From then on, each phase
 * method (initiative, newpcturn or newnpcturn, the choose-movement and choose-attack methods,
 * attackgo, endofturn) ends by sending a named FSM event, and those events move the fight from
 * phase to phase. The methods share the current combatant, the current and locked-in move, attack
 * and booster, the static phase cphase, and the turn and round counters. An attack runs from
 * attackgo through attackanimationgo, attackfire, attacksfxhit and one targettiming coroutine per
 * target; combatwait then polls every animator before attackisover picks the next event.
 */
using UnityEngine;
using System.Collections;
using PixelCrushers.DialogueSystem;
using UnityEngine.UI; //allow access to ui elements

public class combatmaster : MonoBehaviour
{
    /// <summary>
    /// Static, so every script shares it without a reference. begincombat sets it true; Awake and
    /// endcombat set it false. The Dialogue System's "InCombat" Lua variable is kept in step with
    /// it at both ends of combat.
    /// </summary>
    public static bool bisincombat = false;
    //variables for combat flow
    [HideInInspector]
    public combatspecs currentcombat;
    /// <summary>
    /// Set from the combatspecs grid in begincombat and nulled in endcombat. Every threat refresh,
    /// range highlight, forced-movement path and flee path goes through it, so those calls need
    /// combat to be running.
    /// </summary>
    public combatgridmain currentcombatgrid;
    /// <summary>
    /// Instantiated once for each zone that ZoneAOE creates. ZoneAOE reads its combatzonemaster
    /// component without a null check, so the prefab must carry one.
    /// </summary>
    public GameObject ozonemasterprefab;

    [HideInInspector]
    public charactercombatsheet[]	initiativeorder;
    [HideInInspector]
    public charactercombatsheet		currentcombatant;
    
    /// <summary>
    /// The selection made by the buttons. continuemove copies each non-null current value into its
    /// lockedin partner. turnstartcleanup nulls all six current and locked-in fields at the start
    /// of each turn.
    /// </summary>
    public combatattack				currentattack;
    [HideInInspector]
    public attackforcedmovement     currentFM;
    [HideInInspector]
    public combatattack				lockedinattack;
    /// <summary>
    /// Set by the booster buttons for PCs and by NPCchoosemovement (booster slot 0) for NPCs.
    /// previewdmg, attackgo, attacksfxhit and setmove read its fields without a null check, so it
    /// must be set before an attack is previewed or made.
    /// </summary>
    public combatbooster            currentbooster;
    [HideInInspector]
    public combatbooster            lockedinbooster;
    [HideInInspector]
    public combatmove				currentmove;
    [HideInInspector]
    public combatmove				lockedinmove;
    /// <summary>
    /// Movement points still to spend. presscombatbutton and fleeyoufool set it from setmove.
    /// continuemove sets it to 0 when the mover lands on a threatened cell, and treats any value
    /// above 0 as more movement to come.
    /// </summary>
    [HideInInspector]
    public int						imovesleft;

    [HideInInspector]
    int ipreviewcount = 0;
    [HideInInspector]
    public charactercombatsheet		lastpreviewtarget;

    //variables for combat phase and combat control
    public bool bendcombatsoon = false;
    /// <summary>
    /// Gates player input. It is switched off at each phase change and back on only at the end of
    /// setupcombatbuttons, or in continuemove when a PC still has movement left.
    /// </summary>
    public static bool bcombatcontrolson = false;
    /// <summary>
    /// Holds the last isattackcomboblocked result. It is recomputed after every attack or booster
    /// button press, so it matches the current pairing.
    /// </summary>
    public static  bool ballattacksblocked = false;
    /// <summary>
    /// Set when an NPC with a MoveMove plan starts its second move. npcmoveisover uses it to tell
    /// the second move's end from the first's, and turnstartcleanup clears it.
    /// </summary>
    bool bnpcsecondmovedone = false;
    Buttontypes lastspecialbuttonpressed;
    /// <summary>
    /// Static phase read across the combat scripts. Awake and endcombat reset it to None, so a
    /// leftover value cannot outlive combat.
    /// </summary>
    public static Combatphase cphase = Combatphase.None;
    [HideInInspector]
    public walkmaster walkscript;
    [HideInInspector]
    public universalgui		guiscript;
    [HideInInspector]
    public managecombatAI	aiscript;
    
    [HideInInspector]
    public managecombatbanes	banemanagerscript;
    [HideInInspector]
    public managecombatmoves	movemanagerscript;
    [HideInInspector]
    public managecombatgui		guimanagerscript;

    [HideInInspector]
    public PlayMakerFSM combatmasterFSM;
    /// <summary>
    /// Index of the next slot in initiativeorder. initiative skips dead combatants, acts on the
    /// slot, then increments it; newroundstarts rewinds it to 0.
    /// </summary>
    [HideInInspector]
    public int iturn = 0;
    /// <summary>
    /// While it is 0, initiative rebuilds the turn order. begincombat resets it so each new fight
    /// gets a fresh order.
    /// </summary>
    int iround = 0;
    /// <summary>
    /// Counts a PC's two actions per turn. It is false at turn start. The first finished move
    /// (pcmoveisover) or attack (attackisover) sets it true. The next finished action then sends
    /// "Second Action Done" instead of the first-action event.
    /// </summary>
    bool bsecondationbeingtaken = false;
    

    [HideInInspector]
    string sattackpreview = "";
    [HideInInspector]
    string sattackerhitpreview = "";
    [HideInInspector]
    bool bisnewpreview = true;

    //variables for target of attack
    [HideInInspector]
    public Transform							tattacktarget = null;
    [HideInInspector]
    public charactercombatmovement[]			currentattacktargets;
    [HideInInspector]
    public SFXTargetTypes[]						currenttargettypes;

    [HideInInspector]
    public gridcellscript[]						currentforcedmovementdestinations;
    /// <summary>
    /// One row per target in the order of currentattacktargets, read as 10 cells by getfmpath. It
    /// is null when no forced-movement paths were built, and targettiming then leaves the target in
    /// place.
    /// </summary>
    gridcellscript[,]							currentfmpaths;

    [HideInInspector]
    public gridcellscript[]						currentzoneaoecells;
    [HideInInspector]
    public gridcellscript[]						currentsmashablecells;
    [HideInInspector]
    public gridcellscript						currentattackcell;

    //variables for zones
    [HideInInspector]
    public int									izonemastercount;
    /// <summary>
    /// Fixed 10 slots filled in order by ZoneAOE, using izonemastercount as the next free index.
    /// turnover walks every slot and skips nulls.
    /// </summary>
    [HideInInspector]
    public combatzonemaster[]					zonemasters = new combatzonemaster[10];
    /// <summary>
    /// The zone whose clauses last fired for the mover. checktileeffects compares against it so
    /// that walking across cells of one zone applies its clauses once. It is reset each turn.
    /// </summary>
    [HideInInspector]
    private combatzonemaster					lastzone;

    //fleeing variables
    charactercombatmovement[]					fleeingmovers = new charactercombatmovement[20];
    gridcellscript[]							fleeingmoverdestinations = new gridcellscript[20];
    int											ifleeingmovercount;

    /// <summary>
    /// The projectile of the current attack. attackfire sets it and attacksfxhit clears it.
    /// combatwait keeps waiting while it is non-null, even when every animator is idle.
    /// </summary>
    GameObject									particleintransit;
    /// <summary>
    /// The last grid type that fired move reaction clauses. Reset to Nil when a move ends, so the
    /// next move can fire its first cell's clauses.
    /// </summary>
    Gridtypes									lasttriggrid = Gridtypes.Nil;
    /// <summary>
    /// The kind of PC action in progress. setupcombatbuttons chooses its button set from it, and
    /// presscombatbutton chooses how to read a press from it.
    /// </summary>
    PcActionTypes								currentpcactiontype = PcActionTypes.None;
    
    //gui variables for combat
    public Texture								tblank;
    public combatspecs							testcombat;
    public combatspecs							testcombat2;

    /// <summary>
    /// Five bane icon slots each for the PC and NPC panels. refreshcharacterbanes always walks
    /// exactly 5 entries of a character's banelist.
    /// </summary>
    public UITexture[]							pcbanes = new UITexture[5];
    public UITexture[]							npcbanes = new UITexture[5];
    /// <summary>
    /// Six button slots. attacksonbuttons and boostersonbuttons hold the power shown on the button
    /// at the same index, filled without gaps.
    /// </summary>
    public Transform[]							tattackbuttons = new Transform[6];
    public combatpower[]						attacksonbuttons = new combatpower[6];
    public Transform[]							tboosterbuttons = new Transform[6];
    public combatpower[]						boostersonbuttons = new combatpower[6];
    public Transform							toverbutton;
    public Transform							tattackfirstbutton;
    public Transform							tgameoverbuttons;
    

    //these correspond with the gridtypes enums, change and add colors via inspector for named grids
    public Color[]								gridcolors = new Color[9];
    public gridtypemoves[]						AI_Attacks_Grid_Type_Moves = new gridtypemoves[10];
    public combatbane							wallcrashbane;
    
    /// <summary>
    /// Caches the sibling manager components and the walkmaster and universalgui found on the
    /// object named "U1". When no such object exists those two stay unset, while endcombat,
    /// begincombat and initiative use walkscript directly, so it must be present.
    /// </summary>
    void Awake()
    {
        GameObject u1 = GameObject.Find("U1");
        if (u1)
        {
            walkscript = u1.GetComponent<walkmaster>();
            guiscript = u1.GetComponent<universalgui>();
        }
        // Static fields outlive scene loads in Unity, so they are reset here as well as in
        // endcombat.
        cphase = Combatphase.None;
        bisincombat = false;
        bcombatcontrolson = false;
        banemanagerscript = GetComponent<managecombatbanes>();
        movemanagerscript = GetComponent<managecombatmoves>();
        guimanagerscript = GetComponent<managecombatgui>();
        aiscript = GetComponent<managecombatAI>();
        combatmasterFSM = gameObject.GetComponent<PlayMakerFSM>();
    }

    /// <summary>
    /// Reverses begincombat. Each PC and foe combat model is hidden, its travel or start object
    /// takes the combat model's position and rotation and is shown, and the combat model is parked
    /// at this object's position with no grid cell. PC banes are carried over to the travel data
    /// before the combat copy is cleared. Afterwards the encounter's end events fire and
    /// walkscript.ttstart runs.
    /// </summary>
    public void endcombat()
    {
        bisincombat = false;
        DialogueLua.SetVariable("InCombat", false);

        cphase = Combatphase.None;
        print("ending combat");
        //deactivate pcs, heal them, remove banes and move them back, clear their points, let combatmaster clean out bane variables
        for (int i = 0; i < walkscript.ocombatpcs.Length && walkscript.ocombatpcs[i] != null; i++)
        {
            walkscript.ocombatpcs[i].gameObject.SetActive(false);
            walkscript.ttravelpcs[i].transform.position = walkscript.ocombatpcs[i].transform.position;
            walkscript.ttravelpcs[i].transform.rotation = walkscript.ocombatpcs[i].transform.rotation;
            walkscript.ttravelpcs[i].gameObject.SetActive(true);
            walkscript.ocombatpcs[i].transform.position = transform.position;
            walkscript.ocombatpcs[i].GetComponent<charactercombatmovement>().currentcell = null;
            walkscript.ocombatpcs[i].GetComponent<charactercombatmovement>().losoff();

            charactercombatsheet charscript = walkscript.ocombatpcs[i].GetComponent<charactercombatsheet>();
            basecharacterinfo charbasescript = charscript.characterscript;
            charscript.endcombatbanes();
           
            // Clone gives basebanelist its own array. Later changes to the slots of
            // charscript.banelist therefore do not reach the copy kept for travel.
            charbasescript.basebanelist = (banedata[])charscript.banelist.Clone();
            charscript.clearcombatantbanes();
        }
        //deactivate npcs
        for (int i = 0; i < currentcombat.combatfoes.Length && currentcombat.combatfoes[i] != null; i++)
        {
            currentcombat.combatfoes[i].gameObject.SetActive(false);
            currentcombat.combatfoestart[i].transform.position = currentcombat.combatfoes[i].transform.position;
            currentcombat.combatfoestart[i].transform.rotation = currentcombat.combatfoes[i].transform.rotation;
            currentcombat.combatfoestart[i].gameObject.SetActive(true);
            currentcombat.combatfoes[i].transform.position = transform.position;
            currentcombat.combatfoes[i].GetComponent<charactercombatmovement>().currentcell = null;
            currentcombat.combatfoestart[i].npcpostcombat();         
        }
        currentcombat.endcombateventsout();
        currentcombat = null;
        currentcombatgrid = null;
        walkscript.ttstart();
    }

    /// <summary>
    /// Order matters: flags and the encounter are set first, combatstart runs, foes and then PCs
    /// are placed on their start cells, counters are reset, and only then is the FSM told to begin.
    /// Each placed model gets its cell from the location transform's gridcellscript, is registered
    /// on the grid through newhomegrid, and has its stats and combat banes started.
    /// </summary>
    public void begincombat(combatspecs thiscombat)
    {
        bisincombat = true;
        DialogueLua.SetVariable("InCombat", true);
        cphase = Combatphase.Begin;
        izonemastercount = 0;
        currentcombat = thiscombat;
        currentcombatgrid = thiscombat.thiscombatsgrid;
        currentcombat.combatstart();
        //deactive pc's and npc's and move them to starting locations
        print("Beginning combat, moving pcs to start locations");
        // tfoelocations[i] and combatfoestart[i] are indexed in step with combatfoes[i], so the
        // three arrays must line up.
        for (int i = 0; i < currentcombat.combatfoes.Length && currentcombat.combatfoes[i] != null; i++)
        {
            currentcombat.combatfoestart[i].transform.position = transform.position;
            currentcombat.combatfoestart[i].gameObject.SetActive(false);
            currentcombat.combatfoes[i].gameObject.SetActive(true);
            currentcombat.combatfoes[i].transform.position = currentcombat.tfoelocations[i].position;
            currentcombat.combatfoes[i].transform.rotation = currentcombat.combatfoestart[i].transform.rotation;
            currentcombat.combatfoes[i].GetComponent<charactercombatmovement>().currentcell = currentcombat.tfoelocations[i].GetComponent<gridcellscript>();
            currentcombat.combatfoes[i].GetComponent<charactercombatmovement>().newhomegrid(false);
            currentcombat.combatfoes[i].GetComponent<charactercombatsheet>().updatecombatmodelstats();
            currentcombat.combatfoes[i].GetComponent<charactercombatsheet>().begincombatbanes();
        }
        for (int i = 0; i < walkscript.ocombatpcs.Length && walkscript.ocombatpcs[i] != null; i++)
        {
            // The travel model is parked at this object's position and hidden. The combat model
            // then takes over at tPClocations[i], keeping the travel model's facing.
            walkscript.ttravelpcs[i].transform.position = transform.position;
            walkscript.ttravelpcs[i].gameObject.SetActive(false);

            walkscript.ocombatpcs[i].transform.position = currentcombat.tPClocations[i].position;
            walkscript.ocombatpcs[i].transform.rotation = walkscript.ttravelpcs[i].transform.rotation;
            walkscript.ocombatpcs[i].SetActive(true);
            walkscript.ocombatpcs[i].GetComponent<charactercombatmovement>().currentcell = currentcombat.tPClocations[i].GetComponent<gridcellscript>();
            walkscript.ocombatpcs[i].GetComponent<charactercombatmovement>().newhomegrid(false);
            walkscript.ocombatpcs[i].GetComponent<charactercombatmovement>().newlosposition();
            walkscript.ocombatpcs[i].GetComponent<charactercombatsheet>().updatecombatmodelstats();
            walkscript.ocombatpcs[i].GetComponent<charactercombatsheet>().begincombatbanes();
        }
        // Zeroing iround makes the next initiative call rebuild the turn order for this fight's
        // combatants.
        iturn = 0;
        iround = 0;
        ipreviewcount = 0;

        combatmasterFSM.Fsm.Event("Begin Combat");
    }

    /// <summary>
    /// Shows a PC's combat model at tspawnlocation outside combat. It rotates 90 degrees only when
    /// the model was inactive, so calling it again on a visible model does not keep turning it.
    /// </summary>
    public void spawncombatpcforinventory(basecharacterinfo pctospawn, Transform tspawnlocation)
    {
        pctospawn.combatmodel.transform.position = tspawnlocation.position;
        if (!pctospawn.combatmodel.activeSelf)
        {
            pctospawn.combatmodel.SetActive(true);
            pctospawn.combatmodel.transform.Rotate(0, 90, 0);
        }
        pctospawn.newcombatmodel();
        pctospawn.combatmodel.GetComponent<charactercombatsheet>().updatecombatmodelstats();
        pctospawn.combatmodel.GetComponent<charactercombatmovement>().newlosposition();
    }

    /// <summary>
    /// Parks the model at this object's position and turns off its line of sight before hiding it.
    /// </summary>
    public void despawncombatpcforinventory(basecharacterinfo pctodespawn)
    {
        pctodespawn.combatmodel.transform.position = transform.position;
        pctodespawn.combatmodel.GetComponent<charactercombatmovement>().losoff();
        pctodespawn.combatmodel.SetActive(false);
    }

    /// <summary>
    /// Starts each turn. The first call of a fight builds the turn order. Every call then checks
    /// for an all-dead side, and otherwise picks the next living combatant, sends "Next PC" or
    /// "Next NPC", and leaves iturn pointing past it.
    /// </summary>
    public void initiative()
    {
        cphase = Combatphase.Initiative;
        currentpcactiontype = PcActionTypes.None;

        if (iround == 0)
        {
            //intialize initiative order, alternating pcs and npcs
            initiativeorder = new charactercombatsheet[currentcombat.combatfoes.Length + walkscript.ocombatpcs.Length];
            int iorder = 0;
            int ipcpos = 0;
            int inpcpos = 0;
            bool bpc = false;
            while (iorder < initiativeorder.Length)
            {
                if (bpc && currentcombat.combatfoes.Length > inpcpos && currentcombat.combatfoes[inpcpos])
                {
                    initiativeorder[iorder] = currentcombat.combatfoes[inpcpos];
                    inpcpos++;
                    iorder++;
                }
                else if (walkscript.ocombatpcs.Length > ipcpos && walkscript.ocombatpcs[ipcpos])
                {
                    initiativeorder[iorder] = walkscript.ocombatpcs[ipcpos].GetComponent<charactercombatsheet>();
                    ipcpos++;
                    iorder++;
                }
                bpc = !bpc;
            }
            iround = 1;
        }
        
        //check game over conditions, do game over stuff, go back to travel
        //search for npc's, if zero then end combat, if >0, proceed
        bool bfoesremain = false;
        bool bpcsremain = false;
        // Every foe and PC entry is dereferenced here, so the arrays may not hold null slots at
        // this point.
        for (int i = 0; i< currentcombat.combatfoes.Length; i++)
        {
            if (!currentcombat.combatfoes[i].bisdead)
            {
                bfoesremain = true;
                break;
            }          
        }
        
        for (int i = 0; i < walkscript.ocombatpcs.Length; i++)
        {
            if (!walkscript.ocombatpcs[i].GetComponent<charactercombatsheet>().bisdead)
            {
                bpcsremain = true;
                break;
            }
        }
        // The PC check comes first, so if both sides are down at once, the game-over branch wins.
        if (!bpcsremain)
        {
            //game over for pcs, do game over stuff 
            print(">>>>>>>>>>>>>>>>>>>>PCS ALL DEAD!!");
            tgameoverbuttons.gameObject.SetActive(true);
            combatmasterFSM.Fsm.Event("START");
        }
        else if (!bfoesremain || bendcombatsoon) //do end of game stuff
        {
            bendcombatsoon = false;
            print(">>>>>>>>>>>>>>>>>>>>NPCS ALL DEAD!!");
            combatmasterFSM.Fsm.Event("START");
            endcombat();
        }
        else
        {
            // Skips dead combatants and wraps to a new round at the end of the order. It ends
            // because the branch above already found at least one living PC. Example: order length
            // 5, iturn 5 → round advances, iturn 0; if slot 0 is dead, iturn moves to 1.
            while (true)
            {
                if (initiativeorder.Length == iturn)
                {
                    newroundstarts();
                }
                if(initiativeorder[iturn].bisdead)
                {
                    iturn = iturn + 1;
                    continue;
                }
                break;
            }

            print("new character acting!! it's " + initiativeorder[iturn].gameObject);
            currentcombatant = initiativeorder[iturn];
            walkmaster.oactivemover = initiativeorder[iturn].gameObject;
            // Incremented after reading, so the next call starts at the following combatant.
            iturn = iturn + 1;
            //then check whose up, npc or pc
            if (currentcombatant.gameObject.tag == "PC")
            {
                walkmaster.oactivepc = currentcombatant.gameObject;
                combatmasterFSM.Fsm.Event("Next PC");
            }
            else
            {
                combatmasterFSM.Fsm.Event("Next NPC");
            }
        }
    }

    void newroundstarts()
    {
        iturn = 0;
        iround++;
    }

    /// <summary>
    /// Clears last turn's selections before walkscript.selectpc hands control to the chosen PC.
    /// </summary>
    public void newpcturn()
    {
        print("new pc firing");
        cphase = Combatphase.Newturn;
        turnstartcleanup();

        //move the camera to the relevant pc, start agents looking at grid, the walkerstart
        walkscript.selectpc(currentcombatant.gameObject);
    }

    /// <summary>
    /// Input is switched off first, so the player cannot act while the AI controls the NPC.
    /// </summary>
    public void newnpcturn()
    {
        print("new npc firing");
        cphase = Combatphase.Newturn;
        bcombatcontrolson = false;
        turnstartcleanup();
        walkscript.activatenpc(currentcombatant.gameObject);
    }

    /// <summary>
    /// Needs currentcombatant to be set, since its threat flags are cleared here. Clearing the
    /// locked-in selections lets setupcombatbuttons offer every move again, and resetting lastzone
    /// and lasttriggrid lets zones and grid reactions fire afresh this turn.
    /// </summary>
    public void turnstartcleanup()
    {
        print("turn start cleanup firing");

        sattackpreview = "";
        bisnewpreview = true;

		//clear out all attack related variables
		currentattack = null;
        currentbooster = null;
		currentmove = null;
		lockedinattack = null;
        lockedinbooster = null;
		lockedinmove = null;

        lastzone = null;
        lasttriggrid = Gridtypes.Nil;

        currentcombatant.bdodgingthreat = false;
        currentcombatant.bisthreatened = false;

        bnpcsecondmovedone = false;
        bsecondationbeingtaken = false;

        ifleeingmovercount = 0;

        clearcombatbuttons();       
    }

    /// <summary>
    /// Re-entered after every step while movement points remain, so the phase is kept when a move
    /// is already under way (Movementgo) or is a bonus move after an attack. lockedinmove is
    /// cleared only before the first step, which lets the player switch moves until moving begins.
    /// </summary>
    public void PCchoosemovement()
    {
        if (cphase != Combatphase.Movementgo && cphase != Combatphase.MoveAfterAttack)
		{
            print("ccombat phase is: " + cphase);
			cphase = Combatphase.ChooseMovement;
		}
        if (cphase != Combatphase.Movementgo)
        {
            lockedinmove = null;
        }
        if(currentpcactiontype != PcActionTypes.Bonusmove)
        {
            currentpcactiontype = PcActionTypes.Move;
        }
		bcombatcontrolson = false;
		// The threat map is rebuilt from scratch before the buttons are laid out, since
		// setupcombatbuttons and setmove read the threat-derived grid types.
		currentcombatgrid.clearhexthreat();
		currentcombatgrid.sethexthreat();
		setupcombatbuttons();
	}

    /// <summary>
    /// Refreshes threat, then hands the move choice to the AI with booster slot 0. The as-cast
    /// yields null when that slot holds no combatbooster.
    /// </summary>
    public void NPCchoosemovement()
    {
        currentcombatgrid.clearhexthreat();
        currentcombatgrid.sethexthreat();
        cphase = Combatphase.ChooseMovement;
        print("SETTING CURRENT NPC BOOSTER TO: " + currentcombatant.boosters[0]);
        currentbooster = currentcombatant.boosters[0] as combatbooster;
        aiscript.AIchooseapproach();
    }

    /// <summary>
    /// Only these two choosing phases advance to Movementgo, so calls from other phases leave
    /// cphase alone.
    /// </summary>
    public void movegoing()
    {
        if (cphase == Combatphase.ChooseMovement || cphase == Combatphase.MoveAfterAttack)
        {
            cphase = Combatphase.Movementgo;
        }
    }

    /// <summary>
    /// Runs after the mover reaches a cell. It locks in whatever move, attack and booster are
    /// selected, refreshes threat and the mover's home cell, then continues the move or ends it.
    /// currentmove must be set, because its Grid_Type_Moves is read when the new cell is
    /// threatened.
    /// </summary>
    public void continuemove()
    {
        clearcombatbuttons();

        //check the cell we just arrived at to trigger any attack or or move map changes
        if (currentattack != null)
        {
            lockedinattack = currentattack;
        }
        if (currentbooster != null)
        {
            lockedinbooster = currentbooster;
        }
        if (currentmove != null)
        {
            lockedinmove = currentmove;
        }

        currentcombatgrid.clearhexthreat();
        currentcombatgrid.sethexthreat();

        //if not, and if we still have movement points left, call choose move again and let the walkscript do it's thing
        charactercombatmovement thischar = walkmaster.oactivemover.GetComponent<charactercombatmovement>();
        thischar.newhomegrid(false);
        Gridtypes thisgridtype = thischar.homegrid.gridtype;

        // On a threatened cell, movement stops unless the current move lists a Threatened entry in
        // Grid_Type_Moves. Example: a move with entries {Open, Threatened} keeps its points; one
        // with only {Open} drops imovesleft to 0.
        if(thisgridtype == Gridtypes.ActorThreatened || thisgridtype == Gridtypes.Threatened || thisgridtype == Gridtypes.Threatenedbutlast)
        {
            int i = 0;
            bool bnot = true;
            while (bnot && i < currentmove.Grid_Type_Moves.Length)
            {
                //static movement penalty for this move                   
                if (currentmove.Grid_Type_Moves[i].Gridtype == Gridtypes.Threatened)
                {
                    bnot = false;
                }
                i = i + 1;
            }
            if (bnot)
            {
                imovesleft = 0;
            }
        }

        // Only a PC with points left continues stepping; NPCs always finish here and leave further
        // movement to the AI.
        if (imovesleft > 0 && currentcombatant.bispc)
        {
            refreshcharacterbanes(currentcombatant.gameObject);
            PCchoosemovement();
            bcombatcontrolson = true;
        }
        else if(currentcombatant.bispc)
        {
            print("pc move is over via continuemove");
            lasttriggrid = Gridtypes.Nil;
            pcmoveisover();
        }
        else
        {   
            lasttriggrid = Gridtypes.Nil;
            npcmoveisover();
		}
    }

    /// <summary>
    /// For a PC who moved first, the first completion sets bsecondationbeingtaken and sends "PC
    /// Move Complete". Example: a PC attacks first with an attack granting a move; attackisover
    /// starts the bonus move without touching the flag; this method then sets it and sends "PC
    /// Bonus Move Complete". Had the PC moved first, the flag would already be true and "Second
    /// Action Done" would fire.
    /// </summary>
    public void pcmoveisover()
    {
        bcombatcontrolson = false;
        print(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>pcmove is over firing, did the second action just end? " + bsecondationbeingtaken);
        if (!bsecondationbeingtaken)
        {
            bsecondationbeingtaken = true;
            if( currentpcactiontype == PcActionTypes.Bonusmove)
            {
                currentpcactiontype = PcActionTypes.Move;
                cphase = Combatphase.ChooseMovement;
                print("bonus move complete");
                combatmasterFSM.Fsm.Event("PC Bonus Move Complete");
            }
            else
            {
                print("move complete");
                combatmasterFSM.Fsm.Event("PC Move Complete");
            }
        }
        else
        {
            //we are completing the move for the second action, go to turnover
            print("second action done");
            combatmasterFSM.Fsm.Event("Second Action Done");
        }
    }

    /// <summary>
    /// An NPC with a MoveMove plan that has run its second move reports "NPC Second Move Complete".
    /// Every other NPC move end reuses the "PC Move Complete" event.
    /// </summary>
    public void npcmoveisover()
    {
        if (aiscript.thisaiaction == AiActionTypes.MoveMove && bnpcsecondmovedone)
        {
            combatmasterFSM.Fsm.Event("NPC Second Move Complete");
        }
        else
        {
           //at this point, this could either be because the AI is done with the first of two moves, or if uit's done with the move and no attack
            combatmasterFSM.Fsm.Event("PC Move Complete");
        }
    }

    /// <summary>
    /// Runs the NPC's planned follow-up after its first move: an attack for MoveAttack, or a second
    /// move from its current cell for MoveMove. Any other AI action type does nothing here.
    /// </summary>
    public void NPCsecondaction()
	{
        currentcombatgrid.clearhexthreat();
        currentcombatgrid.sethexthreat();
        cphase = Combatphase.ChooseAttack;
        if (aiscript.thisaiaction == AiActionTypes.MoveAttack)
        {
			aiscript.AIattackgo();
		}
		else if(aiscript.thisaiaction == AiActionTypes.MoveMove)
		{
            bnpcsecondmovedone = true;
			aiscript.AImovego(false, currentcombatant.GetComponent<charactercombatmovement>().homegrid);
		}
	}

    /// <summary>
    /// Clears the locked-in attack and booster, so the player can pick any pairing before the
    /// buttons are rebuilt.
    /// </summary>
    public void chooseattack()
    {
        bcombatcontrolson = false;
        cphase = Combatphase.ChooseAttack;
		currentcombatgrid.clearhexthreat();
		currentcombatgrid.sethexthreat();

        lockedinattack = null;
        lockedinbooster = null;
        currentpcactiontype = PcActionTypes.Attack;
        setupcombatbuttons();
	}

    /// <summary>
    /// Builds hover text for each target without resolving the attack. targets must be non-empty,
    /// since targets[0] is taken as the primary target. Each target is checked for primary damage,
    /// then secondary, then the attack's and booster's bane clauses and forced movement. Its text
    /// is pushed to its panel and reset. Self-effects are checked last with the extra true argument
    /// and shown on the attacker only if any text was produced.
    /// </summary>
    public void previewattack(charactercombatmovement[] targets)
    {
        int i = 0;
        int j = 0;
        charactercombatsheet primarytarget = targets[i].GetComponent<charactercombatsheet>();
        combatattack thisattack = currentattack;
        sattackpreview = "";
        sattackerhitpreview = "";
        while (i < targets.Length)
        {
            charactercombatsheet thistarget = targets[i].GetComponent<charactercombatsheet>();
            
            //do damage calcs and add to preview attack string
            j = 0;
            bool bprimaryhit = true;
            // A target counts as a primary hit only when it passes every entry of
            // PrimaryDmgTargets; an empty list counts as a hit. Example: {Primarytarget} passes
            // only targets[0], so the others fall through to the secondary check.
            while (j < thisattack.PrimaryDmgTargets.Length)
            {
                if (!checkdmgsyntax(thistarget, currentcombatant, primarytarget, thisattack.PrimaryDmgTargets[j]))
                {
                    bprimaryhit = false;
                }
                j++;
            }
            if (bprimaryhit)
            {
                previewdmg(currentcombatant, thistarget, true);
            }
            j = 0;
            bool bsecondaryhit = true;
            // Secondary damage is checked only when primary failed, so no target gets both.
            while (!bprimaryhit && j < thisattack.SecondaryDmgTargets.Length)
            {
                if (!checkdmgsyntax(thistarget, currentcombatant, primarytarget, thisattack.SecondaryDmgTargets[j]))
                {
                    bsecondaryhit = false;
                }
                j++;
            }
            if (!bprimaryhit && bsecondaryhit)
            {
                previewdmg(currentcombatant, thistarget, false);
            }

            //attack and booster clauses
            j = 0;
            while (j < thisattack.banelist.Length && thisattack.banelist[j] != null)
            {
                thisattack.banelist[j].checkclause(ClauseTypes.AddBane, thistarget, currentcombatant, primarytarget, cphase);
                j = j + 1;
            }
            j = 0;
            while (j < currentbooster.banelist.Length && currentbooster.banelist[j] != null)
            {
                currentbooster.banelist[j].checkclause(ClauseTypes.AddBane, thistarget, currentcombatant, primarytarget, cphase);
                j = j + 1;
            }

            //forced movement preview
            if (thisattack.findFMSFXbystyle(currentcombatant.FightingStyle, bprimaryhit) != null && thisattack.findFMSFXbystyle(currentcombatant.FightingStyle, bprimaryhit).checkclause(ClauseTypes.ForcedMovement, thistarget, currentcombatant, primarytarget, cphase))
            {
                previewFM(thistarget, thisattack.findFMSFXbystyle(currentcombatant.FightingStyle, bprimaryhit));
            }
                                               
            setattackpreview(thistarget);
            i++;
            sattackpreview = "";
        }
        j = 0;
        while (j < thisattack.banelist.Length && thisattack.banelist[j] != null)
        {
            thisattack.banelist[j].checkclause(ClauseTypes.AddBane, currentcombatant, currentcombatant, primarytarget, cphase, true);
            j = j + 1;
        }
        j = 0;
        while (j < currentbooster.banelist.Length && currentbooster.banelist[j] != null)
        {
            currentbooster.banelist[j].checkclause(ClauseTypes.AddBane, currentcombatant, currentcombatant, primarytarget, cphase, true);
            j = j + 1;
        }
        if (sattackerhitpreview != "")
        {
            setattackpreview(currentcombatant);
        }
        sattackerhitpreview = "";
    }
    
    /// <summary>
    /// Computes a damage figure and adds it to the attacker's or target's preview text. Defense is
    /// 0 when the booster ignores it, else the target's melee or ranged value per the attack's
    /// DefenceType. Only primary damage adds the aggro bonus (iaggro × bonuscritfromstealth) to the
    /// crit factor. Example: attack 5 + booster 2 = 7 base; if critcalc returns 3, the text reads
    /// "Takes 10 damage" and 10 goes to the health bar preview.
    /// </summary>
    public void previewdmg(charactercombatsheet attacker, charactercombatsheet thistarget, bool bprimarydmg)
    {
        int idmgtoset, icrittoset;
        int iddefense;
        if (currentbooster.bignoredefese)
        {
            iddefense = 0;
        }
        else if (currentattack.DefenceType == DefenceTypes.Melee)
        {
            iddefense = thistarget.imeleedefence;
        }
        else
        {
            iddefense = thistarget.irangeddefence;
        }
        int iaggrobonus = currentcombatant.iaggro * currentbooster.bonuscritfromstealth;

        if (bprimarydmg)
        {
            idmgtoset = currentattack.iprimarydmg + currentbooster.iprimarydmg;
            icrittoset = currentattack.iprimarycritfactor + currentbooster.iprimarycritfactor + iaggrobonus;
        }
        else
        {
            idmgtoset = currentattack.isecondarydmg + currentbooster.isecondarydmg;
            icrittoset = currentattack.isecondarycritfactor + currentbooster.isecondarycritfactor;
        }
        // Accuracy comes from the attacker parameter, while the aggro bonus above uses
        // currentcombatant.
        int icrit = thistarget.critcalc(attacker.iaccuracy, iddefense, icrittoset, idmgtoset, currentattack, currentbooster);
        int itotaldmg = idmgtoset + icrit; 

        if (thistarget == currentcombatant)
        {
            sattackerhitpreview = sattackerhitpreview + "Takes " + itotaldmg + " damage \n ";
        }
        else
        {
            sattackpreview = sattackpreview + "Takes " + itotaldmg + " damage \n ";
        }

        thistarget.previewdmghpberset(idmgtoset + icrit);
    }

    /// <summary>
    /// bisBoon changes only the verb, from "Suffers" to "Gains". The text goes to the attacker's
    /// own preview when the target is the combatant.
    /// </summary>
    public void previewbane(charactercombatsheet thistarget, banedata banetoinflct)
    {
        string bontext = "Suffers ";
        if (banetoinflct.bisBoon)
        {
            bontext = "Gains ";
        }
        if (thistarget == currentcombatant)
        {
            sattackerhitpreview = sattackerhitpreview + bontext + banetoinflct.sbanename + " \n ";   
        }
        else
        {
            sattackpreview = sattackpreview + bontext + banetoinflct.sbanename + " \n ";
        }
    }

    public void previewboon(charactercombatsheet thistarget, banedata boontogrant)
    {
        if (thistarget == currentcombatant)
        {
            sattackerhitpreview = sattackerhitpreview + "Gains " + boontogrant.sbanename + " \n ";
        }
        else
        {
            sattackpreview = sattackpreview + "Gains " + boontogrant.sbanename + " \n ";
        }
    }

    /// <summary>
    /// Only Push and Pull add text, showing the capped range from setFM. Flee and Taunt powers
    /// leave an empty string, so they add nothing to the preview.
    /// </summary>
    public void previewFM(charactercombatsheet thistarget, attackforcedmovement FMinflicted)
    {
        string sfmpreview = "";
        if (FMinflicted.fmovetype == ForcedMoveTypes.Push)
        {
            sfmpreview = "Pushed up to " + setFM(thistarget, FMinflicted) + " (see path) \n";
        }
        if (FMinflicted.fmovetype == ForcedMoveTypes.Pull)
        {
            sfmpreview = "Pulled up to " + setFM(thistarget, FMinflicted) + " (see path) \n";
        }
        

        if (thistarget == currentcombatant)
        {            
            sattackerhitpreview = sattackerhitpreview + sfmpreview;
            
        }
        else
        {           
            sattackpreview = sattackpreview + sfmpreview;
        }
    }

    /// <summary>
    /// Self-effects go to the attacker's panel and target effects to the target's. Which string is
    /// shown depends only on whether the sheet is currentcombatant.
    /// </summary>
    public void setattackpreview(charactercombatsheet thistarget)
	{
        if (thistarget == currentcombatant)
        {
            thistarget.guipreviewattack(sattackerhitpreview);
        }
        else
        {
            thistarget.guipreviewattack(sattackpreview);
        }

        bisnewpreview = true;
	}

	/// <summary>
	/// Clears each target's preview and resets the preview counter.
	/// </summary>
	public void clearattackpreviews(charactercombatmovement[] targets)
	{
		for (int i = 0; i < (targets.Length); i++)
		{
				clearattackpreview(targets[i]);
		}
		ipreviewcount = 0;
	}

    /// <summary>
    /// The wilder stack preview counter is zeroed along with the panel, so the next preview starts
    /// its count from 0.
    /// </summary>
    public void clearattackpreview(charactercombatmovement target)
    {
        charactercombatsheet thischar = target.GetComponent<charactercombatsheet>();
        thischar.iwilderstacksusedcountforpreview = 0;
        thischar.guiendattackpreview();
    }

	/// <summary>
	/// Resolves an attack on the given targets. The targets and cell arrays are first copied into
	/// fields, because attacksfxhit and the coroutines read them after this method returns. Each
	/// target then gets its damage role and damage, its forced-movement flag and its attack and
	/// booster banes. The forced-movement paths for all targets are built once, and self-banes are
	/// applied to the attacker. Previews are cleared and the attacker's animation starts.
	/// </summary>
	public void attackgo(charactercombatmovement[] targets, Transform tattacktargetpoint, gridcellscript attacktargetcell, gridcellscript[] zoneaoecells, gridcellscript[] newsmashablecells)
	{
		print("attackgo firing, this many targets: " + targets.Length);
        bcombatcontrolson = false;

        cphase = Combatphase.Attackgo;
        tattacktarget = null;
        tattacktarget = tattacktargetpoint;
        System.Array.Resize(ref currentattacktargets, targets.Length);
		targets.CopyTo(currentattacktargets, 0);
        System.Array.Resize(ref currenttargettypes, targets.Length);
        // Resets every role to the enum's zero value, so roles from the previous attack do not
        // carry over to targets this one leaves unassigned.
        System.Array.Clear(currenttargettypes, 0, currenttargettypes.Length);

        System.Array.Resize(ref currentzoneaoecells, zoneaoecells.Length);
        zoneaoecells.CopyTo(currentzoneaoecells, 0);

        System.Array.Resize(ref currentsmashablecells, newsmashablecells.Length);
        newsmashablecells.CopyTo(currentsmashablecells, 0);

        currentattackcell = attacktargetcell;

        int i = 0;
        int j = 0;
        currentfmpaths = null; 

        charactercombatsheet primarytarget = null;
        // With no targets the primary target stays null and the loop below does not run, so only
        // self-banes and the animation follow.
        if (targets.Length > 0) {
            primarytarget = targets[i].GetComponent<charactercombatsheet>();
        }
        combatattack thisattack = currentattack;

        while (i < targets.Length)
        {
            sattackpreview = "";
            charactercombatsheet thistarget = targets[i].GetComponent<charactercombatsheet>();

            //predamage calcs and set critbonus
            j = 0;
            bool bprimaryhit = true;
            while (j < thisattack.PrimaryDmgTargets.Length)
            {
                if (!checkdmgsyntax(thistarget, currentcombatant, primarytarget, thisattack.PrimaryDmgTargets[j]))
                {
                    bprimaryhit = false;
                }
                j++;
            }
            if (bprimaryhit)
            {
                currenttargettypes[i] = SFXTargetTypes.PrimaryTarget;                
                thistarget.copdmg(currentcombatant.iaccuracy, true, currentattack, currentbooster);
            }
            j = 0;
            bool bsecondaryhit = true;
            while (!bprimaryhit && j < thisattack.SecondaryDmgTargets.Length)
            {
                if (!checkdmgsyntax(thistarget, currentcombatant, primarytarget, thisattack.SecondaryDmgTargets[j]))
                {
                    bsecondaryhit = false;
                }
                j++;
            }           
            if (!bprimaryhit && bsecondaryhit)
            {
                currenttargettypes[i] = SFXTargetTypes.SecondaryTarget;
                thistarget.copdmg(currentcombatant.iaccuracy, false, currentattack, currentbooster);
            }

            //determine if the bFM hit flag in charsheet is going to be thrown to the FMpower or not
            if (thisattack.AttackFMByStyle.Length > 0 && thisattack.AttackFMByStyle[0] != null)
            {
                thistarget.bisprimaryFMtarget = currentattack.AttackFMByStyle[0].checkclause(ClauseTypes.ForcedMovement, thistarget, currentcombatant, primarytarget, cphase);
            }
            else if (currentbooster.AttackFMByStyle.Length > 0 && currentbooster.AttackFMByStyle[0] != null)
            {
                thistarget.bisprimaryFMtarget = currentbooster.AttackFMByStyle[0].checkclause(ClauseTypes.ForcedMovement, thistarget, currentcombatant, primarytarget, cphase);
            }
            else { thistarget.bisprimaryFMtarget = false; }
            
            // Paths are built once, after the last target's flags are set, for every target at
            // once from the attack cell's coordinates.
            if (targets.Length == (i + 1))
            {
                currentfmpaths = currentcombatgrid.gridFMaoe(attacktargetcell.icoord1, attacktargetcell.icoord2, attacktargetcell, targets);
            }
            
            //link in banes from attack               
            j = 0;
            while (j < thisattack.banelist.Length && thisattack.banelist[j] != null)
            {
                if (thisattack.banelist[j].checkclause(ClauseTypes.AddBane, thistarget, currentcombatant, primarytarget, cphase))
                {
                    // A boon landing on the attacker's own side marks the target BoonBuddy, even
                    // over a Primary role. Any other accepted bane upgrades a target without a
                    // Primary role to Secondary, so it still gets a hit reaction.
                    if (thisattack.banelist[j].bisBoon && currentcombatant.bispc == thistarget.bispc)
                    {
                        currenttargettypes[i] = SFXTargetTypes.BoonBuddy;
                    }
                    else if(currenttargettypes[i] != SFXTargetTypes.PrimaryTarget)
                    {
                        currenttargettypes[i] = SFXTargetTypes.SecondaryTarget;
                    }
                    
                }
                j = j + 1;
            }
            //link in banes from booster
            j = 0;
            while (j < currentbooster.banelist.Length && currentbooster.banelist[j] != null)
            {
                if (currentbooster.banelist[j].checkclause(ClauseTypes.AddBane, thistarget, currentcombatant, primarytarget, cphase))
                {
                    if (currentbooster.banelist[j].bisBoon && currentcombatant.bispc == thistarget.bispc)
                    {
                        currenttargettypes[i] = SFXTargetTypes.BoonBuddy;
                    }
                    else if (currenttargettypes[i] != SFXTargetTypes.PrimaryTarget)
                    {
                        currenttargettypes[i] = SFXTargetTypes.SecondaryTarget;
                    }
                }
                j = j + 1;
            }
            
            

            i++;
        }

		//link in banes from self attacks               
		j = 0;
		while (j < thisattack.banelist.Length && thisattack.banelist[j] != null)
		{
			thisattack.banelist[j].checkclause(ClauseTypes.AddBane, currentcombatant, currentcombatant, primarytarget, cphase, true);
			j = j + 1;
		}

		//link in banes from booster
		j = 0;
		while (j < currentbooster.banelist.Length && currentbooster.banelist[j] != null)
		{
			currentbooster.banelist[j].checkclause(ClauseTypes.AddBane, currentcombatant, currentcombatant, primarytarget, cphase, true);
			j = j + 1;
		}


        //clear the attack preview on attacker
        if (currentcombatant.bispc) {
            clearattackpreview(currentcombatant.GetComponent<charactercombatmovement>());
        }

        clearattackpreviews(targets);

		attackanimationgo();
	}

	/// <summary>
	/// Turns the attacker toward tattacktarget with the style's rotation offset and starts its
	/// attack animation. The effect group comes from findsfxbystyle for the attacker's fighting
	/// style and is used without a null check.
	/// </summary>
	public void attackanimationgo()
	{
		//firefirespecialanimation for attacker            
		print("attack animation gooooo");
		charactercombatmovement thischar = currentcombatant.GetComponent<charactercombatmovement>();
		combatattack thisattack = currentattack;
		attacksfx thisattacksfx = thisattack.findsfxbystyle(currentcombatant.FightingStyle);
        thischar.turntoface(tattacktarget, thisattacksfx.frotationoffset);
        thischar.firespecialanimation(thisattacksfx.iattackanimation);
        thischar.anim.SetBool("attack", true);
	}

	/// <summary>
	/// Launches the projectile from the fire point, or 0.5 above the attacker's root, aimed at 0.5
	/// above the target point. A particle with destroyparticleontarget gets the aim point and this
	/// script; one with destroyparticlebytime gets this script. When there is no particle or
	/// neither component, attacksfxhit runs at once.
	/// </summary>
	public void attackfire()
	{
        print("attackfire firing");
        combatattack thisattack = currentattack;

        //fire projectile towards target
        Vector3 vprojectilestart;
        if (currentcombatant.tprojectilefirepoint)
        {
            vprojectilestart = currentcombatant.tprojectilefirepoint.position;
        }
        else
        {
            vprojectilestart = currentcombatant.transform.position;
            vprojectilestart.y = vprojectilestart.y + 0.5f;
        }
        Vector3 vtargeteliminator = tattacktarget.position;
        vtargeteliminator.y = vtargeteliminator.y + 0.5f;
        Vector3 vprojectiletarget = vtargeteliminator - vprojectilestart;
        attacksfx thisfxgroup = thisattack.findsfxbystyle(currentcombatant.FightingStyle);
        GameObject oattackparticle = null;
        if (thisfxgroup.oattackparticle)
        {
            oattackparticle = Instantiate(thisfxgroup.oattackparticle, vprojectilestart, Quaternion.LookRotation(vprojectiletarget));
            particleintransit = oattackparticle;
        }
        
        if(oattackparticle && oattackparticle.GetComponent<destroyparticleontarget>())
        {
            destroyparticleontarget particlescript = oattackparticle.GetComponent<destroyparticleontarget>();
            particlescript.vtarget = vtargeteliminator;
            particlescript.combatscript = this;
        }
        else if(oattackparticle && oattackparticle.GetComponent<destroyparticlebytime>())
        {
            destroyparticlebytime particletimescript = oattackparticle.GetComponent<destroyparticlebytime>();
            particletimescript.combatscript = this;
        }
        else
        {
            attacksfxhit();
        }
	}

    /// <summary>
    /// Lands the attack. It clears particleintransit so combatwait can finish, spawns the impact
    /// effect, and opens smashable doors and barriers when the booster allows. A zone is created
    /// from the attack, or else from the booster. One targettiming coroutine is started per target,
    /// using the timings, animations and effects of that target's role.
    /// </summary>
    public void attacksfxhit()
    {
        particleintransit = null;
        combatattack thisattack = currentattack;
        print("ATTACK SFX HIT FIRING for this attack: " + thisattack + " AND THIS FIGHTING STYLE: " + currentcombatant.FightingStyle);
        attacksfx thisfxgroup = thisattack.findsfxbystyle(currentcombatant.FightingStyle);
        if (thisfxgroup.oattackboom)
        {
            GameObject oattackhit = Instantiate(thisfxgroup.oattackboom, tattacktarget.position, tattacktarget.rotation);
        }

        //test for destroyable things and destroy    
        if (currentbooster.bsmashbarriers || currentbooster.bsmashdoors)
        {
            // Only the six door and barrier grid types react; every other cell in the list is
            // skipped.
            for (int i = 0; i < currentsmashablecells.Length; i++)
            {
                if (currentsmashablecells[i].gridtype == Gridtypes.Door || currentsmashablecells[i].gridtype == Gridtypes.IronDoor || currentsmashablecells[i].gridtype == Gridtypes.StoneDoor || currentsmashablecells[i].gridtype == Gridtypes.Barrier || currentsmashablecells[i].gridtype == Gridtypes.IronBarrier || currentsmashablecells[i].gridtype == Gridtypes.StoneBarrier)
                {
                    //open the door
                    movemanagerscript.blastgateopen(currentsmashablecells[i], tattacktarget);
                }
            }
        }

        //create zone from attack or booster
        if (thisattack.attackzone != null)
        {
            // The booster is passed where a combatattack is expected, so combatbooster is a
            // combatattack type.
            StartCoroutine(ZoneAOE(thisattack));            
        }
        else if (currentbooster.attackzone != null)
        {
            StartCoroutine(ZoneAOE(currentbooster));
        }

        //prep hitanimations & forcedmovement
        for (int i = 0; i < currentattacktargets.Length; i++)
        {
            attackforcedmovement thisattackstargetsfmtype = null;
            charactercombatsheet thissheet = currentattacktargets[i].GetComponent<charactercombatsheet>();
            // The attack's forced-movement power is preferred over the booster's, chosen by the
            // flag attackgo stored on the sheet. A null result means the target is not moved at
            // the end of its reactions.
            if (thisattack.findFMSFXbystyle(currentcombatant.FightingStyle, thissheet.bisprimaryFMtarget) != null)
            {
                thisattackstargetsfmtype = thisattack.findFMSFXbystyle(currentcombatant.FightingStyle, thissheet.bisprimaryFMtarget);
            }
            else if (currentbooster.findFMSFXbystyle(currentcombatant.FightingStyle, thissheet.bisprimaryFMtarget) != null)
            {
                thisattackstargetsfmtype = currentbooster.findFMSFXbystyle(currentcombatant.FightingStyle, thissheet.bisprimaryFMtarget);
            }

            // Row i of the paths matches target i, because currentfmpaths was built from the same
            // target array.
            gridcellscript[] thisfmpath = getfmpath(currentfmpaths, i);

            if (currenttargettypes[i] == SFXTargetTypes.PrimaryTarget)
            {
                StartCoroutine(targettiming(thisfxgroup.fprimaryhittime, currentattacktargets[i], thisfxgroup.iprimaryhitanimation, thisfxgroup.primaryhitfx, thisfxgroup.primaryyhittype, thisfmpath, thisfxgroup.bFMhit, thisattackstargetsfmtype));
            }
            if (currenttargettypes[i] == SFXTargetTypes.SecondaryTarget)
            {
                StartCoroutine(targettiming(thisfxgroup.fsecondaryhittime, currentattacktargets[i], thisfxgroup.isecondaryhitanimation, thisfxgroup.secondaryhitfx, thisfxgroup.secondaryhittype, thisfmpath, thisfxgroup.bFMhit, thisattackstargetsfmtype));
            }
            if (currenttargettypes[i] == SFXTargetTypes.BoonBuddy)
            {
                StartCoroutine(targettiming(thisfxgroup.fboontime, currentattacktargets[i], thisfxgroup.iboonreaction, thisfxgroup.boonhitfx, thisfxgroup.boonhittype, thisfmpath, thisfxgroup.bFMhit, thisattackstargetsfmtype));
            }
        }
    }

    /// <summary>
    /// Plays one target's hit reactions, each after its own delay. fwaittime, hitfx and thishittype
    /// must be at least as long as ihitreaction. The destination is the path's last cell (index 9),
    /// or the target's own cell when there is no path, so no move happens. Example: three
    /// reactions, bFMhit {false,true} and a forced-movement power give a hit at 0, a forced move at
    /// 1, and at 2 another forced move only if the target has not yet reached the destination.
    /// </summary>
    private IEnumerator targettiming(float[] fwaittime, charactercombatmovement thistarget, int[] ihitreaction, attackhitfx[] hitfx, AttackHitTypes[] thishittype, gridcellscript[] fmpath, bool[] bFMhit, attackforcedmovement thisattacksfm)
    {
        print("TARGET REACTING TO HIT: " + thistarget.homegrid + "HIT REACTIONS: " + ihitreaction.Length);        
        combatattack thisattack = currentattack;
        gridcellscript forcedmovementdestination;
        if (fmpath != null)
        {
            forcedmovementdestination = fmpath[9];
        }
        else
        {
            forcedmovementdestination = thistarget.homegrid;
        }
        
        for (int i = 0; i< ihitreaction.Length; i++)
        {
            yield return new WaitForSeconds(fwaittime[i]);

            // A reaction already playing gets "reactionstack" instead, so back-to-back hits queue
            // rather than overwrite.
            if (thistarget.anim.GetBool("reaction"))
            {
                thistarget.anim.SetBool("reactionstack", true);
            }
            else
            {
                thistarget.anim.SetBool("reaction", true);
            }

            //move target to position
            if(bFMhit.Length > i && bFMhit[i] && thistarget.homegrid != forcedmovementdestination)
            {
                thistarget.forcedmovepath(forcedmovementdestination, tattacktarget, thisattacksfm, fmpath);
            }
            else if(thisattacksfm != null && ihitreaction.Length == (i+1) && thistarget.homegrid != forcedmovementdestination)
            {
                thistarget.forcedmovepath(forcedmovementdestination, tattacktarget, thisattacksfm, fmpath);
            }
            else
            {
                thistarget.firegethitanimation(ihitreaction[i], tattacktarget);
            }

            attackhitfx thishitfx;
            // The forced-movement power's own hit effect overrides the per-reaction one.
            if (thisattacksfm != null && thisattacksfm.fmhitfx != null)
            {
                thishitfx = thisattacksfm.fmhitfx;
            }
            else
            {
                thishitfx = hitfx[i];
            }          

            //do hit effects
            if (thishitfx != null)
            {
                
                charactercombatmovement thisevaderscript = currentcombatant.GetComponent<charactercombatmovement>();
                GameObject thisparticle = thishitfx.hitparticleselect(thisevaderscript, thistarget, thishittype[i]);
                Vector3 vparticlepoint = thistarget.transform.position;
                vparticlepoint.y = (vparticlepoint.y + 1);
                // Spawned 1 unit above the target's root and parented to it, so it follows the
                // target if it is moved.
                GameObject ohitparticle = Instantiate(thisparticle, vparticlepoint, thistarget.transform.rotation);
                ohitparticle.transform.parent = thistarget.transform;
            }
        }
         
        charactercombatsheet thissheet = thistarget.GetComponent<charactercombatsheet>();
        thissheet.guicopattack(true);
    }

    /// <summary>
    /// Plays a reaction on currentcombatant for one ongoing damage source, using the same reaction
    /// stacking as targettiming. The source's effect is parented to the combatant.
    /// </summary>
    void ongoingdmghit(combatclauseongoingdamage thisongoing)
    {
        if (currentcombatant.anim.GetBool("reaction"))
        {
            currentcombatant.anim.SetBool("reactionstack", true);
        }
        else
        {
            currentcombatant.anim.SetBool("reaction", true);
        }
        charactercombatmovement thischar = currentcombatant.GetComponent<charactercombatmovement>();
        thischar.firegethitanimation(8, currentcombatant.transform);


        attackhitfx thishitfx = thisongoing.dmgfx;           
        //do hit effects
        if (thishitfx != null)
        {
            GameObject thisparticle = thishitfx.hitparticleselect(thischar, thischar, AttackHitTypes.Default);
            Vector3 vparticlepoint = currentcombatant.transform.position;
            vparticlepoint.y = (vparticlepoint.y + 1);
            GameObject ohitparticle = Instantiate(thisparticle, vparticlepoint, currentcombatant.transform.rotation);
            ohitparticle.transform.parent = currentcombatant.transform;
        }
    }

    /// <summary>
    /// Creates a zone and registers its master in the next zonemasters slot, with the attack's
    /// duration and this combatant as initiator. Each target cell is marked blocking Zone, or an
    /// open zone typed by the caster's side, and linked both ways to the zone and its master. After
    /// the zone's wait time, one particle at the attack cell or one particle per cell is spawned
    /// and recorded for cleanup.
    /// </summary>
    IEnumerator ZoneAOE(combatattack thisattack)
    {
        int i = 0;
        //create a zonemaster game object that stores info for cleanup and count downs relvant to this zone
        GameObject ozonemaster = Instantiate(ozonemasterprefab, currentattackcell.transform.position, currentattackcell.transform.rotation);
        combatzonemaster zonemasterscript = ozonemaster.GetComponent<combatzonemaster>();
        zonemasters[izonemastercount] = zonemasterscript;
        zonemasterscript.iduration = thisattack.attackzone.iduration;
        zonemasterscript.zoneinitiator = currentcombatant;
        izonemastercount++;

        bool bissingleparticle = false;
        // A style with a single particle sets boneparticle, so the zone master knows to look in
        // slot 0 only.
        if (thisattack.attackzone.findzonesingleparticlesbystyle(currentcombatant.FightingStyle))
        {            
            zonemasterscript.boneparticle = true;
            bissingleparticle = true;
        }
    
        while (i < currentzoneaoecells.Length)
        {
            if (thisattack.attackzone.bblockingzone)
            {
                currentzoneaoecells[i].gridtype = Gridtypes.Zone;
            }
            else if(!currentcombatant.bispc)
            {
                currentzoneaoecells[i].gridtype = Gridtypes.OpenZoneFoe;
            }
            else
            {
                currentzoneaoecells[i].gridtype = Gridtypes.OpenZonePC;
            }
            currentzoneaoecells[i].hexzone = thisattack.attackzone;
            zonemasterscript.zonecells[zonemasterscript.icount] = currentzoneaoecells[i];
            currentzoneaoecells[i].zonemaster = zonemasterscript;
            zonemasterscript.icount++;

            i++;
        }

        yield return new WaitForSeconds(thisattack.attackzone.fwaittime);

        if (bissingleparticle)
        {
            GameObject ozoneparticle = Instantiate(thisattack.attackzone.findzonesingleparticlesbystyle(currentcombatant.FightingStyle), currentattackcell.transform.position, currentattackcell.transform.rotation);

            currentattackcell.ozoneparticle = ozoneparticle;
            // A single particle is stored at index 0, where destroyzone looks for it.
            zonemasterscript.ozoneparticles[0] = ozoneparticle;
        }
        else
        {
            i = 0;
            // Particle i is stored at the same index as cell i in the master's list.
            while (i < currentzoneaoecells.Length)
            {
                GameObject ozoneparticle = Instantiate(thisattack.attackzone.findzoneparticlesbystyle(currentcombatant.FightingStyle), currentzoneaoecells[i].transform.position, currentzoneaoecells[i].transform.rotation);
                currentzoneaoecells[i].ozoneparticle = ozoneparticle;
                zonemasterscript.ozoneparticles[i] = ozoneparticle;
                i++;
            }
        }
    }

    /// <summary>
    /// Starts the poll that runs attackisover once the attack's animations and projectile have
    /// finished.
    /// </summary>
    public void waitforattackover()
    {
        StartCoroutine( combatwait() );
    }

    /// <summary>
    /// Every 0.1 seconds it checks every combatant in initiativeorder, dead ones included, and
    /// stops at the first animator without "idle". It continues only when all are idle and no
    /// projectile is in flight.
    /// </summary>
    IEnumerator combatwait()
    {
        bool ballset = false;
        while (ballset == false || (particleintransit != null) )
        {
            int i = 0;
            while (i < initiativeorder.Length)
            {
                Animator thisanim = initiativeorder[i].GetComponent<charactercombatmovement>().anim;
                if (thisanim.GetBool("idle"))
                {

                    ballset = true;
                }
                else
                {
                    ballset = false;
                    break;
                }
                i++;
            }
            yield return new WaitForSeconds(0.1f);
        }
        attackisover();
    }

    //determine if the attacker moves afterwards, etc
    public void attackisover()
	{
		print("ALL ATTACKS ARE OVER");
		// The forced-movement grid data is cleared only when an attack cell was recorded.
		if(currentattackcell != null)
		{
			currentcombatgrid.clearFMgridarray();
		}
		currentcombatgrid.clearhexthreat();

        refreshcharacterbanes(walkmaster.oactivemover);

		charactercombatmovement thischar = currentcombatant.GetComponent<charactercombatmovement>();
		thischar.firespecialanimation(0);
        thischar.anim.SetBool("attack", false);
        
		// For a PC, an attack or booster that grants a move leads to a bonus move. Otherwise the
		// turn ends when this was the second action or the attacker died, and if not, the flag is
		// set and "PC Attack Complete" is sent. NPC attacks always report "NPC Second Move
		// Complete". The Forfeit Attack button also comes here, so currentattack must be set.
		if (walkmaster.oactivemover.tag == "PC")
		{	
			if(currentattack.attackmove != null || currentbooster.attackmove != null)
			{
                cphase = Combatphase.MoveAfterAttack;
                print("pc bonus move after attack set");
                currentpcactiontype = PcActionTypes.Bonusmove;
                combatmasterFSM.Fsm.Event("PC Bonus Move");
			}
			else 
			{
                if (bsecondationbeingtaken || currentcombatant.bisdead)
				{
                    print("second action done");
                    currentpcactiontype = PcActionTypes.None;
                    combatmasterFSM.Fsm.Event("Second Action Done");
				}
				else
				{
					print("PC attacks complete, bsecondaction being set to true");
					bsecondationbeingtaken = true;
                    combatmasterFSM.Fsm.Event("PC Attack Complete");
				}
			}
		}
		else
		{
            combatmasterFSM.Fsm.Event("NPC Second Move Complete");
		}
	}

    /// <summary>
    /// Hides the buttons and runs the end-of-turn upkeep as a coroutine, since it waits on
    /// animations.
    /// </summary>
    public void endofturn()
    {
        print("endofturn function firing");
        cphase = Combatphase.Turnover;
        clearcombatbuttons();
        StartCoroutine(turnover());
    }

    /// <summary>
    /// Applies each ongoing damage source with a frame between them, then waits until the
    /// combatant's animator reports idle. It then counts down the zones this combatant created and
    /// its bane durations, and finally sends "Turn Over".
    /// </summary>
    IEnumerator turnover()
    {
        int i = 0;
        bool bhit = false;
        foreach (combatclauseongoingdamage ongoingdmgtype in currentcombatant.ongoingsources)
        {
            yield return null;
            bhit = true;
            combatclauseongoingdamage thisdmgtype = ongoingdmgtype;
            currentcombatant.flatdmg(thisdmgtype.ongoingdmg);
            ongoingdmghit(thisdmgtype);
        }
        while (!currentcombatant.anim.GetBool("idle"))
        {
            yield return null;
        }
        print("combatant is idle, turn ending for: " + currentcombatant);
        if (bhit)
        {
            currentcombatant.guicopattack(true);
        }
        //decrement the wielder and character zones
        i = 0;
        // Only zones created by the current combatant age on its turn. One at 0 is destroyed;
        // otherwise it loses 1. Example: duration 2 becomes 1, then 0, and is destroyed at the end
        // of the third of its owner's turns.
        while (i < zonemasters.Length)
        {
            if (zonemasters[i] != null && zonemasters[i].zoneinitiator == currentcombatant)
            {
                if (zonemasters[i].iduration == 0)
                {
                    zonemasters[i].destroyzone();
                }
                else
                {
                    zonemasters[i].iduration--;
                }
            }
            i++;
        }


        //decrement bane durations
        i = 0;
        while (i < currentcombatant.banelist.Length && currentcombatant.banelist[i] != null)
        {
            // Durations of 99 or -1 are left untouched. One at 0 is removed. Example: 2 becomes 1,
            // then 0, and the bane is removed at the third end of turn.
            if (currentcombatant.ibanedurations[i] == 99 || currentcombatant.ibanedurations[i] == -1)
            {
            }
            else if (currentcombatant.ibanedurations[i] == 0)
            {
                banemanagerscript.removebane(currentcombatant, i, currentcombatant.banelist[i]);
                // The next bane slides into slot i, so it is counted down without stepping on.
                continue;
            }
            else if (currentcombatant.ibanedurations[i] >= 1)
            {
                currentcombatant.ibanedurations[i]--;
            }
            i++;
        }

        combatmasterFSM.Fsm.Event("Turn Over");
    }

    /// <summary>
    /// Hides all six attack and booster slots and both special buttons, after first switching the
    /// slot 0 toggles on. All six entries in both button arrays must be set.
    /// </summary>
    void clearcombatbuttons()
    {
        UIToggle tt = tattackbuttons[0].GetComponent<UIToggle>();
        tt.value = true;

        tt = tboosterbuttons[0].GetComponent<UIToggle>();
        tt.value = true;

        for (int i=0; i < 6; i++)
        {
            tattackbuttons[i].gameObject.SetActive(false);
            tboosterbuttons[i].gameObject.SetActive(false);
            toverbutton.gameObject.SetActive(false);
            tattackfirstbutton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the button bar for the active mover, but only when it is also the selected object;
    /// otherwise it just re-enables controls. Move and no-action turns show move buttons with Move
    /// Complete. Bonus moves show the single granted move. Attack turns show boosters and attacks,
    /// greying out those blocked by threat. In each case the first usable button is pressed so a
    /// selection always exists.
    /// </summary>
    void setupcombatbuttons()
    {
        clearcombatbuttons();
        if (walkmaster.oselectedobject == walkmaster.oactivemover)
        {
            if(currentpcactiontype == PcActionTypes.None || currentpcactiontype == PcActionTypes.Move)
            {
                //activate and set the pass turn button
                toverbutton.gameObject.SetActive(true);
                combatbutton cb = toverbutton.GetComponent<combatbutton>();
                cb.label.text = "Move Complete";
                cb.texture.mainTexture = tblank;
                cb.buttontype = Buttontypes.Phaseover;

                //if its a boss presume an attack first move option
                if (currentcombatant.FoeType == FoeTypes.Boss && !bsecondationbeingtaken && lockedinmove == null)
                {
                    tattackfirstbutton.gameObject.SetActive(true);
                    combatbutton cb1 = tattackfirstbutton.GetComponent<combatbutton>();
                    cb1.label.text = "Attack First";
                    cb1.texture.mainTexture = tblank;
                    cb1.buttontype = Buttontypes.AttackFirst;
                }

                //activate and set any move buttons            
                int idothemovebuttons = 0;
                int ibutton = 0;
                // During MoveAfterAttack no ordinary moves are listed. With a move locked in, only
                // that move appears. ibutton packs the shown moves into the first slots without
                // gaps.
                while (cphase != Combatphase.MoveAfterAttack && idothemovebuttons < currentcombatant.moves.Length)
                {
                    if (currentcombatant.moves[idothemovebuttons] != null)
                    {
                        if (lockedinmove == null || currentcombatant.moves[idothemovebuttons] == lockedinmove)
                        {
                            attacksonbuttons[ibutton] = currentcombatant.moves[idothemovebuttons];
                            tattackbuttons[ibutton].gameObject.SetActive(true);
                            UIToggle uit = tattackbuttons[ibutton].GetComponent<UIToggle>();

                            combatbutton cbut = tattackbuttons[ibutton].GetComponent<combatbutton>();
                            cbut.label.text = currentcombatant.moves[idothemovebuttons].sname;
                            cbut.texture.mainTexture = currentcombatant.moves[idothemovebuttons].txicon;
                            ibutton++;
                        }
                    }
                    idothemovebuttons++;
                }
                if (tattackbuttons[0].gameObject.activeInHierarchy)
                {
                    UIToggle uit = tattackbuttons[0].GetComponent<UIToggle>();
                    uit.value = true;
                    presscombatbutton(0, Buttontypes.Attack);
                }
            }
            if(currentpcactiontype == PcActionTypes.Bonusmove)
            {
                // The attack's granted move takes precedence over the booster's.
                if(currentattack.attackmove)
                {
                    attacksonbuttons[0] = currentattack.attackmove;
                }
                else
                {
                    attacksonbuttons[0] = currentbooster.attackmove;
                }
                                
                tattackbuttons[0].gameObject.SetActive(true);
                UIToggle uit = tattackbuttons[0].GetComponent<UIToggle>();
                combatbutton cb = tattackbuttons[0].GetComponent<combatbutton>();
                cb.label.text = attacksonbuttons[0].sname;
                cb.texture.mainTexture = attacksonbuttons[0].txicon;

                print("setting button to bonus move complete and buttontype phaseover from actiontype bonusmove");
                toverbutton.gameObject.SetActive(true);
                combatbutton cb1 = toverbutton.GetComponent<combatbutton>();
                cb1.label.text = "Bonus Move Complete";
                cb1.texture.mainTexture = tblank;
                cb1.buttontype = Buttontypes.Phaseover;

                if (tattackbuttons[0].gameObject.activeInHierarchy)
                {
                    tattackbuttons[0].GetComponent<UIToggle>().value = true;
                    presscombatbutton(0, Buttontypes.Attack);
                }
            }

            if(currentpcactiontype == PcActionTypes.Attack)
            {
                //activate and set the pass turn button
                toverbutton.gameObject.SetActive(true);
                combatbutton cb = toverbutton.GetComponent<combatbutton>();
                cb.label.text = "Forfeit Attack";
                cb.texture.mainTexture = tblank;
                cb.buttontype = Buttontypes.Phaseover;

                lockedinattack = null;
                lockedinbooster = null;

                //if its a boss and no second action is being taken, offer move first, otherwise offer an extra move
                if (currentcombatant.FoeType == FoeTypes.Boss && !bsecondationbeingtaken)
                {
                    tattackfirstbutton.gameObject.SetActive(true);
                    combatbutton cb1 = tattackfirstbutton.GetComponent<combatbutton>();
                    cb1.label.text = "Move First";
                    cb1.texture.mainTexture = tblank;
                    cb1.buttontype = Buttontypes.MoveFirst;
                }
                else
                {
                    tattackfirstbutton.gameObject.SetActive(true);
                    combatbutton cb1 = tattackfirstbutton.GetComponent<combatbutton>();
                    cb1.label.text = "Extra Move";
                    cb1.texture.mainTexture = tblank;
                    cb1.buttontype = Buttontypes.MoveInstead;
                }

                int ibutton;
                //activate set boosters
                ibutton = 0;
                for (int i = 0; i < currentcombatant.boosters.Length; i++)
                {
                    if (currentcombatant.boosters[i] != null)
                    {
                        boostersonbuttons[ibutton] = currentcombatant.boosters[i];
                        tboosterbuttons[ibutton].gameObject.SetActive(true);
                        UIToggle boosterut = tboosterbuttons[ibutton].GetComponent<UIToggle>();
                        combatbutton boostercb = tboosterbuttons[ibutton].GetComponent<combatbutton>();
                        boostercb.label.text = currentcombatant.boosters[i].sname;
                        boostercb.texture.mainTexture = currentcombatant.boosters[i].txicon;

                        //setupblocking
                        tboosterbuttons[ibutton].GetComponent<Collider>().enabled = true;
                        // While threatened, a booster whose buseinmelee is false is disabled and
                        // labelled. The as-cast to combatattack works because boosters are
                        // combatattacks.
                        if (currentcombatant.bisthreatened)
                        {
                            combatattack cbooster = currentcombatant.boosters[i] as combatattack;
                            if (!cbooster.buseinmelee)
                            {
                                tboosterbuttons[ibutton].GetComponent<Collider>().enabled = false;
                                boostercb.label.text = boostercb.label.text + "\n MELEE BLOCKED";
                            }
                        }
                            ibutton++;
                    }
                }
                //set booster
                for (int i = 0; i < currentcombatant.boosters.Length; i++)
                {
                    if (tboosterbuttons[i] != null && tboosterbuttons[i].GetComponent<Collider>().enabled)
                    {
                        print("setting earliest eligible booster: " + i);
                        UIToggle boosterut = tboosterbuttons[i].GetComponent<UIToggle>();
                        boosterut.value = true;
                        presscombatbutton(i, Buttontypes.Booster);
                        break;
                    }
                }

                //activate and set attacks
                ibutton = 0;
                for (int i = 0; i < currentcombatant.attacks.Length; i++)
                {
                    if (currentcombatant.attacks[i] != null)
                    {
                        attacksonbuttons[ibutton] = currentcombatant.attacks[i];
                        tattackbuttons[ibutton].gameObject.SetActive(true);
                        UIToggle uit = tattackbuttons[ibutton].GetComponent<UIToggle>();
                        combatbutton cb1 = tattackbuttons[ibutton].GetComponent<combatbutton>();
                        cb1.label.text = currentcombatant.attacks[i].sname;
                        cb1.texture.mainTexture = currentcombatant.attacks[i].txicon;

                        //setup blocking
                        tattackbuttons[ibutton].GetComponent<Collider>().enabled = true;
                        // Attacks are blocked only if the combatant is threatened and not dodging
                        // through its booster.
                        if (currentcombatant.bisthreatened && !currentcombatant.bdodgingthreat)
                        {
                            combatattack cattack = currentcombatant.attacks[i] as combatattack;
                            if (!cattack.buseinmelee)
                            {
                                tattackbuttons[ibutton].GetComponent<Collider>().enabled = false;
                                cb1.label.text = cb1.label.text + "\n MELEE BLOCKED";
                            }
                        }
                        ibutton++;
                    }
                }
                

                //set attack
                for(int i = 0; i< currentcombatant.attacks.Length; i++)
                {
                    if(tattackbuttons[i] != null && tattackbuttons[i].GetComponent<Collider>().enabled)
                    {
                        print("setting earliest eligible attack: " +i);
                        UIToggle uit = tattackbuttons[i].GetComponent<UIToggle>();
                        uit.value = true;
                        presscombatbutton(i, Buttontypes.Attack);
                        break;
                    }
                }
            }
            //set the pc stat table on the left
            guimanagerscript.pcguidetails(walkmaster.oactivemover.GetComponent<charactercombatsheet>());
        }
		bcombatcontrolson = true;
    }

    /// <summary>
    /// The details panel shows walkmaster.oselectedpc, while the banes refreshed are those of opc.
    /// </summary>
    public void selectcombatpc(GameObject opc)
	{
        bcombatcontrolson = false;
        basecharacterinfo thispc = opc.GetComponent<basecharacterinfo>();
		refreshcharacterbanes(opc);
		guimanagerscript.pcguidetails(walkmaster.oselectedpc.GetComponent<charactercombatsheet>());
		setupcombatbuttons();
        
	}

    /// <summary>
    /// Selecting an NPC shows its details and banes, then runs NPCchoosemovement, which hands its
    /// move choice to the AI.
    /// </summary>
    public void selectcombatnpc(GameObject onpc)
	{
       	print("selecting this combat npc: " + onpc);
		charactercombatsheet oscript = onpc.GetComponent<charactercombatsheet>();
		guimanagerscript.npcguidetails(oscript);
        refreshcharacterbanes(onpc);
        NPCchoosemovement();
	}

	/// <summary>
	/// Copies up to 5 bane icons and their mouseover data into the PC or NPC row, picked by bispc.
	/// Characters that are not the current combatant or any active or selected object leave the
	/// panel alone. Empty slots are shown blank with null data. banelist must have at least 5
	/// entries.
	/// </summary>
	public void refreshcharacterbanes(GameObject ochar)
	{
		print("Refreshing character banes on " + ochar);
		charactercombatsheet charscript = ochar.GetComponent<charactercombatsheet>();
		for(int i = 0; i < 5; i++)
		{
            if (charscript.banelist[i] != null)
            {
                if (ochar == currentcombatant || ochar == walkmaster.oactivepc || ochar == walkmaster.oselectedobject || ochar == walkmaster.oselectednpc || ochar == walkmaster.oselectedpc)
                {
                    if (charscript.bispc)
                    {
                        pcbanes[i].mainTexture = charscript.banelist[i].tbanepic;
                        pcbanes[i].GetComponent<combatbanemouseover>().banedata = charscript.banelist[i] as combatbane;
                    }
                    else
                    {
                        npcbanes[i].mainTexture = charscript.banelist[i].tbanepic;
                        npcbanes[i].GetComponent<combatbanemouseover>().banedata = charscript.banelist[i] as combatbane;
                    }
                }
            }
            else if (ochar == currentcombatant || ochar == walkmaster.oactivepc || ochar == walkmaster.oselectedobject || ochar == walkmaster.oselectednpc || ochar == walkmaster.oselectedpc)
            {
                if (charscript.bispc)
                {
                    pcbanes[i].mainTexture = tblank;
                    pcbanes[i].GetComponent<combatbanemouseover>().banedata = null;
                    
                }
                else
                {
                    npcbanes[i].mainTexture = tblank;
                    npcbanes[i].GetComponent<combatbanemouseover>().banedata = null;
                }
            }

		}
	}

    /// <summary>
    /// Handles every combat button. The special buttons (Phaseover, AttackFirst, MoveFirst,
    /// MoveInstead) act and return first. A right click on any button opens info instead: turn
    /// order info for special buttons, stat windows for the others. Otherwise, during movement a
    /// press selects a move and highlights its range. During an attack a press sets the attack or
    /// booster, then recomputes highlights and the blocked state.
    /// </summary>
    public void presscombatbutton(int ibutton, Buttontypes buttontype)
    {
        print("combat button pressed, currentpcactiontype: " + currentpcactiontype + " buttontype : " + buttontype);
        lastspecialbuttonpressed = buttontype;

        if (buttontype == Buttontypes.Phaseover)
        {
            if (universalgui.brightmouseclick)
            {
                guiscript.turnorderinfo();
                return;
            }
            currentcombatgrid.clearall();
            // Phaseover ends movement through pcmoveisover and an attack through attackisover, so
            // both paths run the same events as finishing normally.
            if (currentpcactiontype == PcActionTypes.None || currentpcactiontype == PcActionTypes.Move || currentpcactiontype == PcActionTypes.Bonusmove)
            {
                pcmoveisover();//if bonus move happening, do Move End
         
                walkmaster.bisOvergui = false;
                return;
            }            
            else if (currentpcactiontype == PcActionTypes.Attack)
            {
                attackisover();//check to see if a move after attack is available and do it or if the attack is a secondaction do end of turn
                walkmaster.bisOvergui = false;
                return;
            }
        }
        if (buttontype == Buttontypes.AttackFirst)
        {
            if (universalgui.brightmouseclick)
            {
                guiscript.turnorderinfo();
                return;
            }
            currentcombatgrid.clearall();
            combatmasterFSM.Fsm.Event("Attack First");
            walkmaster.bisOvergui = false;
            return;
        }
        if (buttontype == Buttontypes.MoveFirst)
        {
            if (universalgui.brightmouseclick)
            {
                guiscript.turnorderinfo();
                return;
            }
            currentcombatgrid.clearall();
            combatmasterFSM.Fsm.Event("Move First");
            walkmaster.bisOvergui = false;
            return;
        }
        if (buttontype == Buttontypes.MoveInstead)
        {
            if (universalgui.brightmouseclick)
            {
                guiscript.turnorderinfo();
                return;
            }
            currentcombatgrid.clearall();
            combatmasterFSM.Fsm.Event("Move Replace Attack");
            walkmaster.bisOvergui = false;
            return;
        }

        //if this is a rightclick, show the right spec and return rather than doing button logic
        if (universalgui.brightmouseclick)
        {
            if (currentpcactiontype == PcActionTypes.None || currentpcactiontype == PcActionTypes.Move || currentpcactiontype == PcActionTypes.Bonusmove)
            {
                if (buttontype == Buttontypes.Attack && lockedinmove == null)
                {
                    guiscript.setupstatwindow(attacksonbuttons[ibutton]);
                }
            }
            if (currentpcactiontype == PcActionTypes.Attack)
            {
                if (buttontype == Buttontypes.Attack)
                {
                    guiscript.setupstatwindow(attacksonbuttons[ibutton]);
                }
                if (buttontype == Buttontypes.Booster)
                {
                    guiscript.setupstatwindow(boostersonbuttons[ibutton]);
                }
            }
            return;
        }

        if (currentpcactiontype == PcActionTypes.None || currentpcactiontype == PcActionTypes.Move || currentpcactiontype == PcActionTypes.Bonusmove)
		{
			// Move buttons share the Attack button type. A locked-in move is not replaced, but its
			// range is still highlighted below.
			if(buttontype == Buttontypes.Attack && lockedinmove == null)
			{
				currentmove = null;				
				if(buttontype == Buttontypes.Attack)
				{
					currentmove = attacksonbuttons[ibutton] as combatmove;
					imovesleft = setmove(currentmove);
					charactercombatmovement cc = currentcombatant.GetComponent<charactercombatmovement>();
				}						
			}
		}
		if(currentpcactiontype == PcActionTypes.None || currentpcactiontype == PcActionTypes.Move || currentpcactiontype == PcActionTypes.Bonusmove)
		{
			if(buttontype == Buttontypes.Attack)
			{
				charactercombatmovement thischarmove = currentcombatant.GetComponent<charactercombatmovement>();
				currentcombatgrid.highlightmoverange(thischarmove.homegrid, currentmove, thischarmove);
			}
		}
		if(currentpcactiontype == PcActionTypes.Attack)
		{
			if(buttontype == Buttontypes.Attack)
			{
				currentattack = null;
                currentattack = attacksonbuttons[ibutton] as combatattack;
				print("setting currentattack to: " + currentattack);
				charactercombatmovement thischar1 = currentcombatant.GetComponent<charactercombatmovement>();
				currentcombatgrid.highlightattackrange(thischar1.homegrid, currentattack);				

                ballattacksblocked = isattackcomboblocked(currentcombatant, currentattack, currentbooster);
				return;
			}
			else if(buttontype == Buttontypes.Booster)
			{
                currentbooster = null;
				currentbooster = boostersonbuttons[ibutton] as combatbooster;
				print("setting currentbooster to: " + currentbooster);

                // A booster may switch the combatant's fighting style. That changes which effect
                // set findsfxbystyle returns for the coming attack.
                if (currentbooster.changetothisstyle != WeaponStyles.None)
                {
                    currentcombatant.FightingStyle = currentbooster.changetothisstyle;
                    currentcombatant.GetComponent<charactercombatmovement>().fightstyle(currentbooster.changetothisstyle);
                }

                // The dodge flag is copied first, because the block and unblock passes and
                // isattackcomboblocked read the threat state to decide.
                currentcombatant.bdodgingthreat = currentbooster.bdodgethreat;
                if (currentbooster.bdodgethreat)
                {
                    print("unblocking attacks using this booster: " + currentbooster);
                    unblockattacks();
                }
                else
                {
                    print("blocking attacks using this booster: " + currentbooster);
                    blockattacks();
                }
				if(currentattack != null)
				{
					charactercombatmovement thischar1 = currentcombatant.GetComponent<charactercombatmovement>();
					currentcombatgrid.highlightattackrange(thischar1.homegrid, currentattack);
				}
                ballattacksblocked = isattackcomboblocked(currentcombatant, currentattack, currentbooster);
                return;
			}
		}
	}

    /// <summary>
    /// Returns true when the attack or booster is missing, or when a threatened attacker picks a
    /// non-melee attack without a dodging booster. Example: threatened, buseinmelee false,
    /// bdodgethreat false → blocked; the same attack with a dodge booster → allowed.
    /// </summary>
    public bool isattackcomboblocked(charactercombatsheet thisattacker, combatattack thisattack, combatbooster thisbooster)
    {
        if (thisattack == null) { return true; }
        if (thisbooster == null) { return true; }
        if (thisattacker.bisthreatened && !thisattack.buseinmelee && !thisbooster.bdodgethreat)
        {
            return true;
        }
        return false;
    }

    public void rightclickbaneicon(combatbane banedata)
    {
        guiscript.setupstatwindow(banedata as banedata);
    }

    /// <summary>
    /// Range left after the target's resistance for that movement type. Push and Pull never fall
    /// below 1; Flee and Taunt may reach 0 or less; any other type gives 0. Example: push range 3
    /// against push resist 5 gives 1.
    /// </summary>
    public int setFM(charactercombatsheet thisFMtarget, attackforcedmovement thisFMpower)
    {
        int iFMmaxrange = 0;
        if(thisFMpower.fmovetype == ForcedMoveTypes.Flee)
        {
            iFMmaxrange = thisFMpower.iFMrange - thisFMtarget.ifleeresist;
        }
        if (thisFMpower.fmovetype == ForcedMoveTypes.Taunt)
        {
            iFMmaxrange = thisFMpower.iFMrange - thisFMtarget.itauntresist;
        }
        if (thisFMpower.fmovetype == ForcedMoveTypes.Push)
        {
            iFMmaxrange = thisFMpower.iFMrange - thisFMtarget.ipushresist;
            if (iFMmaxrange < 1)
            {
                iFMmaxrange = 1;
            }
        }
        if (thisFMpower.fmovetype == ForcedMoveTypes.Pull)
        {
            iFMmaxrange = thisFMpower.iFMrange - thisFMtarget.ipullresist;
            if (iFMmaxrange < 1)
            {
                iFMmaxrange = 1;
            }
        }
        return iFMmaxrange;
    }

    //this looks at the current attack and determines how far the character needs to move to reach it
	public int setmove()
	{
        charactercombatmovement thischarmove = currentcombatant.GetComponent<charactercombatmovement>();
        return setmove(currentmove, thischarmove.homegrid);
	}
    public int setmove(combatmove movetocheck)
    {
        charactercombatmovement thischarmove = currentcombatant.GetComponent<charactercombatmovement>();
        return setmove(movetocheck, thischarmove.homegrid);
    }
    /// <summary>
    /// Movement points for a move from the given cell. The mod adds the booster's granted move
    /// speed when the move checked is the current attack's granted move, 2 for a Boss on a
    /// non-bonus move, and the combatant's imovementmod. From a threatened origin the result is 1
    /// unless currentmove lists a Threatened entry. Example: speed 4, Boss, imovementmod −1 on an
    /// open cell gives 5.
    /// </summary>
    public int setmove(combatmove movetocheck, gridcellscript moveorigincell)
    {
        Gridtypes thisgridtype = moveorigincell.gridtype;
        int iactualmove = 0;
        int icurrentmovemod = 0;

        //if currentmove is a bonus inflicting move, ie if the move is attached to an attack being queued, add the attacks bonus move bonus to the move cost
        if (currentattack && currentattack.attackmove)
        {
            if (movetocheck == currentattack.attackmove && currentbooster.attackmove != null)
            {
                icurrentmovemod = currentbooster.attackmove.ispeed;
            }
        }

        // This only logs: movetocheck is still used below, and the threatened branch reads
        // currentmove's list, not movetocheck's.
        if(movetocheck == null || currentmove == null)
        {
            print("setmove error, these should normally be the same, and neither should be null:  " + currentmove + " " + movetocheck);
        }

        if (currentcombatant.FoeType == FoeTypes.Boss && !movetocheck.BonusMove)
        {
            icurrentmovemod = icurrentmovemod + 2;
        }
        //static movement penalty
        icurrentmovemod += currentcombatant.imovementmod;

        if (thisgridtype == Gridtypes.ActorThreatened || thisgridtype == Gridtypes.Threatened)
        {
            iactualmove = 1;
            int i = 0;
            while (i < currentmove.Grid_Type_Moves.Length)
            {
                //static movement penalty for this move                   
                if (currentmove.Grid_Type_Moves[i].Gridtype == Gridtypes.Threatened)
                {
                    iactualmove = movetocheck.ispeed + icurrentmovemod;
                    break;
                }
                i++;
            }
        }
        else
        {
            iactualmove = movetocheck.ispeed + icurrentmovemod;
        }


        return iactualmove;
    }

    /// <summary>
    /// Each later matching check overwrites the earlier one, and unmatched types keep
    /// gridcolors[0]. FoeOccupied and Threatened share index 4.
    /// </summary>
    public Color gridcolor(Gridtypes gridtype)
    {
        Color footcolor = gridcolors[0];
        if(gridtype == Gridtypes.Actor)
        {
            footcolor = gridcolors[1];
        }
        if (gridtype == Gridtypes.ActorThreatened)
        {
            footcolor = gridcolors[2];
        }
        if (gridtype == Gridtypes.AllyOccupied || gridtype == Gridtypes.FMallyOccupied || gridtype == Gridtypes.FMDestinationcurrentlyallyoccupied)
        {
            footcolor = gridcolors[3];
        }
        if (gridtype == Gridtypes.FoeOccupied || gridtype == Gridtypes.FMFoeOccupied || gridtype == Gridtypes.FMDestinationcurrentlyfoeoccupied)
        {
            footcolor = gridcolors[4];
        }
        if (gridtype == Gridtypes.Threatened)
        {
            footcolor = gridcolors[4];
        }
        if (gridtype == Gridtypes.Threatenedbutlast)
        {
            footcolor = gridcolors[5];
        }
        if (gridtype == Gridtypes.Objective)
        {
            footcolor = gridcolors[6];
        }
        return footcolor;
    }

    /// <summary>
    /// Highlighting only sets alpha to 0.5 and keeps the type's color.
    /// </summary>
    public Color gridcolor(Gridtypes gridtype, bool bhighlighted)
    {
        Color footcolor = gridcolor(gridtype);
        if (bhighlighted)
        {
            footcolor.a = 0.5f;
        }
        return footcolor;
    }

    /// <summary>
    /// Fires the current move's reaction clauses for this grid type only when it differs from the
    /// last type that fired. Example: crossing three Threatened cells in a row fires once; stepping
    /// onto Open and back onto Threatened fires again. reactiongrids and reactionclauselist are
    /// paired by index, and the shorter one bounds the loop.
    /// </summary>
    public void effectsfromgridtype(charactercombatmovement charmovescript, Gridtypes thisgridtype)
    {
        charactercombatsheet thissheet = charmovescript.GetComponent<charactercombatsheet>();
        if (lasttriggrid == Gridtypes.Nil || lasttriggrid != thisgridtype)
        {
            lasttriggrid = thisgridtype;
            for (int i = 0; i < currentmove.reactiongrids.Length && i < currentmove.reactionclauselist.Length; i++)
            {
                if (currentmove.reactiongrids[i] == thisgridtype && currentmove.reactionclauselist[i] != null)
                {
                    print("found a reactiongrid: " + currentmove.reactiongrids[i] + " " + thisgridtype);
                    currentmove.reactionclauselist[i].checkclause(ClauseTypes.Any, thissheet, currentcombatant, Combatphase.Zone);
                }
            }           
        }      
    }

    /// <summary>
    /// Applies a cell's effects to a mover. Zone clauses are skipped when the move resists this
    /// grid type or the zone spares its creator. Clauses fire once per zone master passed through.
    /// Grid reactions come next. The zone then loses this cell, or is destroyed entirely if the
    /// zone itself is fragile, when the cell is fragile and not preserved by the creator, or when
    /// the move trashes this grid type.
    /// </summary>
    public void checktileeffects(charactercombatmovement charmovescript, gridcellscript newhex)
    {
        bool bigntargetreaction = false;
        bool bzonepreserved = false;
        for (int i = 1; i < currentmove.resistgrid.Length; i++)
        {
            if (currentmove.reactiongrids[i] == newhex.gridtype && currentmove.resistgrid[i])
            {
                bigntargetreaction = true;
            }
        }
        if (newhex.hexzone != null && newhex.zonemaster.zoneinitiator == currentcombatant)
        {
            if (newhex.hexzone.bcreatorimmune)
            {
                bigntargetreaction = true;
            }
            if (newhex.hexzone.bcreatorpreserveszone)
            {
                bzonepreserved = true;
            }
        }
        //if this gridcell has a zone, and this isnt where my last zone check contacted, trigger zoneclauses
        if (!bigntargetreaction && newhex.hexzone != null && lastzone != newhex.zonemaster)
        {
            print(">>>>>>>>>>>>>>>>>>>>>checking zone damage bane for this zone: " + newhex.hexzone);
            charactercombatsheet charsheet = charmovescript.GetComponent<charactercombatsheet>();
            lastzone = newhex.zonemaster;
            for (int i=0; i < newhex.hexzone.clauselist.Length && newhex.hexzone.clauselist[i] != null; i++)
            {
                newhex.hexzone.clauselist[i].checkclause(ClauseTypes.AddBane, charsheet, newhex.zonemaster.zoneinitiator, Combatphase.Zone);
            }
        }
        //do grid clauses
        effectsfromgridtype(charmovescript, newhex.gridtype);
        bool btrashthisgridtype = false;
        for(int i=1; i < currentmove.btrashgrid.Length; i++)
        {
            if (currentmove.reactiongrids[i] == newhex.gridtype && currentmove.btrashgrid[i])
            {
                btrashthisgridtype = true;
            }
        }

        // && binds tighter than ||, so this reads (not preserved and cell fragile) or trashed.
        if (newhex.hexzone != null && (!bzonepreserved && newhex.hexzone.bcellfragile || btrashthisgridtype))
        {
            if (newhex.hexzone.bzonefragile)
            {
                newhex.zonemaster.destroyzone();
            }
            else
            {
                newhex.zonemaster.clearzonecell(true, 0, newhex);
            }           
        }
    }

    /// <summary>
    /// Applies two independent tests, and both must pass. The role test fails Primarytarget entries
    /// for anyone but the primary target, and fails the attacker itself unless the entry is
    /// AttackerinAOE. The allegiance test compares bispc for AlliesOnly and FoesOnly. Example: a PC
    /// attacker with a FoesOnly entry passes an NPC target and fails a PC ally.
    /// </summary>
    public bool checkdmgsyntax(charactercombatsheet target, charactercombatsheet attacker, charactercombatsheet primarytarget, TargetTypes dmgtargettype)
    {
        bool bhittargettype = true;
        bool bhitallegiancetype = true;
        if (dmgtargettype == TargetTypes.Primarytarget && target != primarytarget)
        {
            bhittargettype = false;
        }
        if (target == attacker && dmgtargettype != TargetTypes.AttackerinAOE)
        {
            bhittargettype = false;
        }
        if (dmgtargettype == TargetTypes.AlliesOnly && attacker.bispc != target.bispc)
        {
            bhitallegiancetype = false;
        }
        if (dmgtargettype == TargetTypes.FoesOnly && attacker.bispc == target.bispc)
        {
            bhitallegiancetype = false;
        }
        if (bhittargettype && bhitallegiancetype)
        {
            return true;
        }
        return false;
    }

    void unblockattacks()
    {
        // The buttons hold the attacks without gaps, so ibutton counts the filled slots.
        int ibutton = 0;
        // Label and icon are rewritten, which drops any "MELEE BLOCKED" suffix added earlier.
        for (int i=0; i< currentcombatant.attacks.Length; i++)
        {
            if (currentcombatant.attacks[i] != null)
            {
                combatbutton thisbutton = tattackbuttons[ibutton].GetComponent<combatbutton>();
                thisbutton.label.text = currentcombatant.attacks[i].sname;
                thisbutton.texture.mainTexture = currentcombatant.attacks[i].txicon;
                tattackbuttons[ibutton].GetComponent<Collider>().enabled = true;
                ibutton++;
            }
        }
    }
    /// <summary>
    /// While the combatant is threatened, disables every attack button whose attack cannot be used
    /// in melee. If the selected attack was just disabled, the first enabled button is pressed in
    /// its place. ibutton advances for every non-null attack, blocked or not, so it stays aligned
    /// with the packed slots.
    /// </summary>
    void blockattacks()
    {
        int ibutton = 0;
        for (int i = 0; i < currentcombatant.attacks.Length; i++)
        {
            if (currentcombatant.attacks[i] != null)
            {
                combatattack cattack = currentcombatant.attacks[i] as combatattack;
                if(!cattack.buseinmelee && currentcombatant.bisthreatened)
                {
                    combatbutton thisbutton = tattackbuttons[ibutton].GetComponent<combatbutton>();
                    tattackbuttons[ibutton].GetComponent<Collider>().enabled = false;
                    thisbutton.label.text = thisbutton.label.text + "\n MELEE BLOCKED";

                    if (cattack == currentattack)
                    {
                        for (int j=0; j< currentcombatant.attacks.Length; j++)
                        {
                            if (tattackbuttons[j] != null && tattackbuttons[j].GetComponent<Collider>().enabled)
                            {
                                UIToggle uit = tattackbuttons[j].GetComponent<UIToggle>();
                                uit.value = true;
                                presscombatbutton(j, Buttontypes.Attack);
                                break;
                            }
                        }
                    }
                }
                ibutton++;
            }
        }
    }

    /// <summary>
    /// Queues a fleeing mover with its destination and sets currentmove to the power's flee move.
    /// Only the first queued mover starts at once; the rest start one by one through fleecomplete.
    /// It returns the queue count after adding, so the first mover gets 1.
    /// </summary>
    public int readytoflee(charactercombatmovement thischar, gridcellscript thisdestination, attackforcedmovement thisfm)
    {
        fleeingmovers[ifleeingmovercount] = thischar;
        fleeingmoverdestinations[ifleeingmovercount] = thisdestination;
        ifleeingmovercount++;
        currentmove = thisfm.fmmove;
        if(ifleeingmovercount == 1)
        {
            StartCoroutine(fleeyoufool(thischar, thisdestination));
        }
        return ifleeingmovercount;
    }

    /// <summary>
    /// If each mover's ifleeindex holds the number readytoflee returned, that number also indexes
    /// the next mover. Example: A=1, B=2, C=3 queued. A finishing starts fleeingmovers[1], which is
    /// B. B starts C. C's index 3 equals the count, so nothing more starts.
    /// </summary>
    public void fleecomplete(charactercombatmovement thischar, int ifleeindex)
    {
        if(ifleeindex != ifleeingmovercount)
        {
            StartCoroutine(fleeyoufool(fleeingmovers[ifleeindex], fleeingmoverdestinations[ifleeindex]));
        }
    }

    /// <summary>
    /// Waits half a second, recomputes movement points for the flee move, and asks the grid for a
    /// direct path. Without a path, the mover's movement animations are stopped and fleecomplete is
    /// called at once so the queue keeps going.
    /// </summary>
    IEnumerator fleeyoufool(charactercombatmovement thischar, gridcellscript thisdestination)
    {
        yield return new WaitForSeconds(0.5f);

        imovesleft = setmove(currentmove);
        Transform[] tthismovepath = currentcombatgrid.fleepath(thischar, thisdestination); //use a function in grid to create the direct fleepath directions
        print(">>>>>>>>>>>>>>>>>>>>>>>>>FLEEYOUFOOL FIRING FOR: " + thischar + " TTHISMOVEPATH: " + tthismovepath);
        if (tthismovepath != null)
        {            
            thischar.startfleeing(tthismovepath);
        }
        else
        {
            print("ERROR: THE FM PATH IS NOT ASTARING AGAIN");
            thischar.anim.SetInteger("special", 0);
            thischar.anim.SetBool("movement", false);
            fleecomplete(thischar, thischar.ifleeindex);
        }

    }

    /// <summary>
    /// Copies row thispath of the paths table into a new 10-cell array, cells 0 to 9. Returns null
    /// when no paths were built.
    /// </summary>
    gridcellscript[] getfmpath(gridcellscript[,] allpaths, int thispath)
    {
        if(allpaths == null) { return null; }
        gridcellscript[] thiscellset = new gridcellscript[10];
        for(int i=0; i <= 9; i++)
        {
            thiscellset[i] = allpaths[thispath, i];
        }
        return thiscellset;
    }

    /// <summary>
    /// Takes the first combatbane in the scene whose name matches exactly. It writes that bane into
    /// slot 0 of basebanelist for every character whose sname contains the target text, so "Guard"
    /// also matches "Guard Captain". With no matching bane, null is written.
    /// </summary>
    public void inflictbanefromdialogue(string sbanetoinflict, string sbanetarget)
    {
        print("inflicting this bane: " + sbanetoinflict + " on this target: " + sbanetarget);
        combatbane[] combatbanes = FindObjectsOfType<combatbane>();
        combatbane currentbanetoinflict = null;
        foreach (combatbane cb in combatbanes)
        {
            if (cb.sbanename == sbanetoinflict)
            {
                print("found the bane: " + cb.sbanename);
                currentbanetoinflict = cb;
                break;
            }
        }
        basecharacterinfo[] characters = FindObjectsOfType<basecharacterinfo>();
        foreach(basecharacterinfo ci in characters)
        {
            if (ci.sname.Contains(sbanetarget))
            {
                print("found the character: " + ci.gameObject);
                ci.basebanelist[0] = currentbanetoinflict;
            }
        }
    }

    public void setnpcboosterfromdialogue(string sbooster, string sbanetarget)
    {     
        combatbooster[] combatboosters = FindObjectsOfType<combatbooster>();
        // This local shadows the currentbooster field, so the combat's active booster is
        // untouched. Matching characters get the first exact-name booster, or null, in booster
        // slot 0.
        combatbooster currentbooster = null;
        foreach (combatbooster cb in combatboosters)
        {
            if (cb.sname == sbooster)
            {
                currentbooster = cb;
                break;
            }
        }
        basecharacterinfo[] characters = FindObjectsOfType<basecharacterinfo>();
        foreach (basecharacterinfo ci in characters)
        {
            if (ci.sname.Contains(sbanetarget))
            {
                ci.boosters[0] = currentbooster;
            }
        }
    }

    /// <summary>
    /// The loop does not stop on a match, so the last matching character sets the camera focus. A
    /// character with ttpcscript is focused on that object's position rather than its own.
    /// </summary>
    public void setcameraontarget(string starget)
    {
        basecharacterinfo[] characters = FindObjectsOfType<basecharacterinfo>();
        foreach (basecharacterinfo ci in characters)
        {
            if (ci.sname.Contains(starget))
            {
                if (ci.ttpcscript != null)
                {
                    walkmaster.vfocus = ci.ttpcscript.transform.position;
                }
                else
                {
                    walkmaster.vfocus = ci.transform.position;
                }
            }
        }
    }
}
