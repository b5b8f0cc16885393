using UnityEngine;
using System.Collections;

public class charactercombatmovement : MonoBehaviour {
  public gridcellscript currentcell;
  public gridcellscript homegrid;

  [HideInInspector] public Vector3 vmovematchdestination; //Destination for all special movement matchpoints
  Vector3 vmatchpositionearly; //Early position for object loc matching shortly after natural obstruction
  Vector3 vmatchrotationearly; //Early rotation of character for object loc matching
  Vector3 vmatchpositionlate; //Late position for object loc matching shortly after natural obstruction
  Vector3 vmatchrotationlate; //Late rotation of character for object loc matching
  Vector3 vmatchdestination; //Where the character should land for a given move
  Quaternion qmatchdirection; //Quaternion rotation the character should hit for special moves

  [HideInInspector] public Vector3 vattackorigin; //Origin of an attack or forcedmove which impacts the character
  Quaternion gethitfromthisangle; //Rotation to apply based on where the attack spawns

  [HideInInspector] public combatmaster combatscript; //Hook into the main combat script
  [HideInInspector] public managecombatmoves combatmovescript;
  charactercombatsheet charcombatsheet;
  [HideInInspector] public basecharacterinfo characterscript;

  public GameObject losprefab; //Line of sight
  public FoWPlayerUnit thisplayerlos;
  public int istandingsightrange; //Height from camera for standing line of sight
  public int imovingsightrange; //Height from camera for sneaking and stealth movements
  [HideInInspector] public Animator anim;
  bool bdoorisopen; //Flag for whether a door character is in the way of will be opened

  [HideInInspector] public Transform[] tmovepath = new Transform[1]; //Store the path to move along
  int ipathlength = 0; //Length of current path
  [HideInInspector] public int ipathpoint = 0; //Index of current pathpoint/destination
  gridcellscript[] fmpath = new gridcellscript[5]; //Store path taken during forced move

  bool bnewtile; //Track whether character has walked onto a new tile

  bool bismoving; //Track whether main movement can be turned off at end of movement
  [HideInInspector] public bool bskipstylemovement = false; //Turn off motion matching for certain animations
  [HideInInspector] public bool bladderskip = false; //Starting a ladder or climbing wall

  bool bforcedflee; //Track if character is forced to flee
  Vector3 vdestination; //Path destination
  Vector3 vwaypointloc; //This waypoint's location
  
  [HideInInspector] public int ifleeindex; //If a character is fleeing they watch the rest of the attack without the character controls on) so need to save position

  bool barriveactionpending; //Flag to track whether an arrive action is waiting to finish before moving
  bool bisendofline = false; //Flag for end of specific movement


  combatobjective thisobjective; //Grid that carries an objective (like treasure to trigger)
  combatzonemaster thismoveszonemaster;

  Renderer[] renderers; //Stored all the sub renderers to turn on/off on teleports
  [HideInInspector] public gridcellscript specialrungrid; //This swap char is getting ready to move, save their grid location for reset

  [HideInInspector] public clickoncharacter thisclickscript;

  [HideInInspector] public combatbane FMwallcrashbane;

	void Awake () {
    //Carry a hook into the animator for setting animations
    anim = GetComponent<Animator> ();

    //Hook into the attack removal component if there is one
    thisclickscript = GetComponent<clickoncharacter> ();

    //Instantiate the line of sight and save it as the right range
    if (gameObject.tag == "PC") {
      GameObject losclone = Instantiate (losprefab, transform.position, transform.rotation);
      thisplayerlos = losclone.GetComponent<FoWPlayerUnit> ();
      thisplayerlos.ViewRadiusInTiles = (byte)istandingsightrange;
    }

    bdoorisopen = false;

    charcombatsheet = GetComponent<charactercombatsheet>();

    //Hook into main combat script
    GameObject combatmaster = GameObject.Find ("C1 Combat Master");
    if (combatmaster) {
      combatscript = combatmaster.GetComponent<combatmaster> ();
      combatmovescript = combatmaster.GetComponent<managecombatmoves> ();
    }
    renderers = GetComponentsInChildren<Renderer> ();

    //Assign the actors initial position to their line of sight (if they have one)
    newlosposition();
	}

  void	Start () {
    if (gameObject.tag == "PC") {
    }
  }

  void OnEnable () {
		this.fightstyle (charcombatsheet.FightingStyle);
	}

  public void charmovego (Transform[] tthismovepath) {
    //Call to start a character movement down a given path
    combatmaster.bcombatcontrolson = false;

    //Convert the info to character info
    System.Array.Resize (ref tmovepath, tthismovepath.Length);
    tthismovepath.CopyTo (tmovepath, 0);
    ipathlength = tmovepath.Length;
    ipathpoint = 0;
    print ("Movego is firing, this path has a length of: "+ ipathlength + " pathpoint: "+ ipathpoint);

    gridcellscript newcurrentcell = tmovepath[0].GetComponent<gridcellscript>();
    if (currentcell == newcurrentcell){
      vdestination = tmovepath[ipathlength - 1].position;
      vdestination.y = 0; //Maintain a flat movement facing

      bismoving = true;
      anim.SetBool ("movement", true);
      movetransition ();
    }
    else {
      Debug.Log ("ERROR:::::::::::::::::::::::::::::::::::::::::::: CURRENTGRID: " + currentcell + " IS NOT THE SAME AS THE START OF TMOVEPATH: " + newcurrentcell);
    }
	}

	void Update () {
    // An objective animation on arrival must finish (tdarriveactiondone) before any more path
    // steps are taken.
    if (barriveactionpending) { //Skip update
      return;
    }
    else if (bnewtile && bismoving) { //Trigger on new tile event
      bnewtile = false;
      movetransition ();
    }
    else if (bskipstylemovement == false || bladderskip == true) {
      //Update animation states
      if (bismoving) {
        Vector3 vposition = this.transform.position;
        vposition.y = 0; //Maintain a flat movement facing
        float fdestdist = Vector3.Distance (vdestination, vposition);
        anim.SetFloat ("Dist", fdestdist); //Update the distance to the destination

        // During a ladder or climbing wall, specialtransition has already advanced ipathpoint, so
        // the target is the current point, not the next one.
        if (bladderskip) {
          vwaypointloc = tmovepath [ipathpoint].position;
        }
        else {
          // The normal target is the next path point, so ipathpoint must stay below ipathlength -
          // 1 while bismoving is true; touchdown clears bismoving at the last point before this
          // index can run past the array.
          vwaypointloc = tmovepath [ipathpoint + 1].position;
        }

        float fwaypointdist = Vector3.Distance (vwaypointloc, transform.position); //Normal distance to destination
        Vector3 vwaypointloc2D = vwaypointloc; //Flat version for changing state
        vwaypointloc2D.y = 0; //Maintain a flat movement facing
        float fwaypointdist2D = Vector3.Distance (vwaypointloc2D, vposition); //Flat distance to destination for state change

        anim.SetFloat ("Waypointdist", fwaypointdist);

        if (bladderskip) {
          float fladdertopdist = Vector3.Distance (vmatchpositionlate, transform.position);
          anim.SetFloat ("LadderTopdist", fladdertopdist);
        }

        //If we've reached the end of this movement half a unit, exit
        if (fwaypointdist2D < 0.25 && bladderskip == false) {
          // Each arrival uses up one move from the combat budget, and the tile change is then
          // handled in touchdown.
          ipathpoint ++;
          combatscript.imovesleft--;
          touchdown ();
        }
      }
    }
	}

  void OnAnimatorMove () {
    // Root motion is applied by hand only while moving or while an attack or reaction plays; at
    // other times the transform is left untouched.
    if (bismoving == false && anim.GetBool ("attack") == false && anim.GetBool ("reaction") == false) {
      return;
    }

    Vector3 vnewposition = anim.rootPosition; //Animator root motion matching

    //If it is an attack or react animation, don't alter movement
    if ((anim.GetBool ("attack") || (anim.GetBool ("reaction"))) == true) {
      transform.rotation = anim.rootRotation;
      transform.position = vnewposition;
      return;
    }

    //Standard movement
    if (bskipstylemovement == false && bnewtile == false && barriveactionpending == false) {
      float fwaypointdist = Vector3.Distance (vwaypointloc, transform.position); //Normal distance to destination
      // Within half a unit of the waypoint, the root position is blended toward the waypoint
      // itself. At distance d the blend factor is d*2: at 0.5 it is the pure root position, at
      // 0.25 it is halfway between, and at 0 it snaps onto the waypoint. This keeps small drift
      // from building up across tiles.
      if (fwaypointdist < 0.5f && bladderskip == false) {
        Vector3 vlerppoint = Vector3.Lerp (vwaypointloc, anim.rootPosition, fwaypointdist * 2.0f);
        vnewposition = vlerppoint;
      }

      if (bladderskip == false) {
        // The facing is recomputed every animator step toward the waypoint, flattened, so slopes
        // never pitch the body.
        Vector3 vdestroatdirection = vwaypointloc - transform.position;
        vdestroatdirection.y = 0; //Maintain a flat movement facing
        this.transform.rotation = Quaternion.LookRotation (vdestroatdirection);
      }
    }
    else if (bskipstylemovement == true) {
      transform.rotation = anim.rootRotation;
    }
    transform.position = vnewposition;
  }

  /// <summary>
  /// This chooses how to cross from currentcell to the next path point. It relies on at least one
  /// point existing after ipathpoint.
  /// </summary>
  void movetransition () {
    //Find move type for next movement
    gridcellscript newgrid = tmovepath [ipathpoint+1].GetComponent<gridcellscript> ();
    int ianimationtouse;
		Movetypes newmovetype;
    combatmovescript.transitionvalue (currentcell, newgrid, out newmovetype, out ianimationtouse);

    //Note doors as free moves (skip movement)
    if (newgrid.gridtype == Gridtypes.Door || newgrid.gridtype == Gridtypes.IronDoor || newgrid.gridtype == Gridtypes.StoneDoor
      || newgrid.gridtype == Gridtypes.Barrier || newgrid.gridtype == Gridtypes.IronBarrier || newgrid.gridtype == Gridtypes.StoneBarrier) {
      bskipstylemovement = true;
    }
    
    //Checks if it's match animation to execute
    if (newmovetype == Movetypes.Jump) {
      bskipstylemovement = true;
      teleporttransition (ianimationtouse, newgrid);
    }

    if (newmovetype == Movetypes.Skip) {
      bskipstylemovement = true;
      specialtransition (ianimationtouse, currentcell, newgrid);
    }

    //If it isn't a special one, it's just a normal move
    if (newmovetype == Movetypes.Standard) {
      standardtransition (ianimationtouse);
    }
  }

  void standardtransition (int ispecialanimation) {
    //Standard move that can be interrupted (mostly within a tile here - activating tile effects)
    Vector3 vdestroatdirection = tmovepath[ipathpoint + 1].position - transform.position;
    vdestroatdirection.y = 0; //Maintain a flat movement facing
    this.transform.rotation = Quaternion.LookRotation (vdestroatdirection);
    anim.SetInteger ("special", ispecialanimation);
    // Animation 207 marks a run that may swap with another character, so the target grid is stored
    // for a later reset.
    if (ispecialanimation == 207) {
      specialrungrid = tmovepath[ipathpoint + 1].GetComponent<gridcellscript> ();
    }
  }

  /// <summary>
  /// This handles a special crossing, such as a fence, ladder, chasm or height change, that may
  /// span several tiles. It sets early and late match points for the animator behaviours, advances
  /// ipathpoint past every tile the one clip covers, and picks the animation by priority. Later
  /// overrides win: door, then ladder, then chasm, then altitude.
  /// </summary>
  void specialtransition (int ispecialanimation, gridcellscript currentgrid, gridcellscript nextgrid) {
    //Special grid where a special move begins and obstruction is being crossed

    //Get early destination based on early grid
    Gridtypes thisgrid;
    Collider othercollider;

    if (nextgrid.gridtype != Gridtypes.Fence) {
			combatmovescript.animationguide (false, currentgrid, currentgrid, nextgrid, out vmatchpositionearly, out vmatchrotationearly, out othercollider);
      thisgrid = combatmovescript.obstructioncheck (false, currentgrid, nextgrid, nextgrid.gridtype);
    }
    else { //Target is a fence, shift match by 2
			combatmovescript.animationguide (false, currentgrid, nextgrid, nextgrid, out vmatchpositionearly, out vmatchrotationearly, out othercollider);
      thisgrid = combatmovescript.obstructioncheck (false, nextgrid, nextgrid, nextgrid.gridtype);
    }

    //Save the current grid, because it will change inside the loop
    gridcellscript savecurrentgrid = currentgrid;
    gridcellscript savenextgrid = nextgrid;
    print ("specialtransition is firing, pathpoint is :" + ipathpoint + " pathlength: " + ipathlength + " currentgrid: " + currentgrid + ",  testing this grid to continue: " + nextgrid + " special anim: " + ispecialanimation);

    //For chains of specials, jump forward destinations until needed
    int icontinues = 0;
		// The loop stops at ipathlength - 2, so nextgrid never indexes past the last path point.
		// Every tile skipped inside the chain still costs one move and applies its tile effects.
		while (combatmovescript.continuevalue (currentgrid, nextgrid) && ipathpoint < ipathlength - 2) {
      combatscript.imovesleft--;
      ipathpoint++;
      icontinues++;
      combatscript.checktileeffects (this, nextgrid);
      currentgrid = nextgrid;
      nextgrid = tmovepath [ipathpoint+1].GetComponent<gridcellscript> ();
      print ("in loop, specialtransition plusplus raises pathpoint to: " + ipathpoint + ", turning the grid to test into: " + nextgrid);
    }
    // This step uses the move of the final tile in the chain. Update does not advance on its own
    // during a skip move, because touchdown is reached through animation callbacks.
    combatscript.imovesleft--;
    ipathpoint ++;
    print ("Still in specialtransition, pathpoint plus plus is now: " + ipathpoint);

    //Get late position on the end destination
		if (currentgrid.gridtype != Gridtypes.Fence) {
      print ("matchrotationlate being found for non fence");
      combatmovescript.animationguide (false, currentgrid, currentgrid, nextgrid, out vmatchpositionlate, out vmatchrotationlate, out othercollider);
      thisgrid = combatmovescript.obstructioncheck (false, currentgrid, nextgrid, nextgrid.gridtype);
    }
    else {
      print ("matchrotationlate being found for fence");
      combatmovescript.animationguide (false, savecurrentgrid, currentgrid, currentgrid, out vmatchpositionlate, out vmatchrotationlate, out othercollider);
      thisgrid = combatmovescript.obstructioncheck (false, currentgrid, currentgrid, nextgrid.gridtype);
    }

    //Get the match destination
    vmatchdestination = nextgrid.transform.position;
    Vector3 destdirection = vmatchdestination - transform.position;
    destdirection.y = 0; //Maintain a flat movement facing
    transform.rotation = Quaternion.LookRotation (destdirection);
    qmatchdirection = transform.rotation;

    //Report the instance of this character to the animator for custom matching
    specialmove[] statepointmatch = anim.GetBehaviours<specialmove> ();
    for (int j = 0; j < statepointmatch.Length; j++) {
      statepointmatch [j].thischar = this;
    }
    targetmatch[] targetstate = anim.GetBehaviours<targetmatch> ();
    for (int j = 0; j < targetstate.Length; j++) {
      targetstate[j].thischar = this;
    }

    //Assign the match destination
    if (nextgrid.gridtype == Gridtypes.Door || nextgrid.gridtype == Gridtypes.IronDoor || nextgrid.gridtype == Gridtypes.StoneDoor
      || nextgrid.gridtype == Gridtypes.Barrier || nextgrid.gridtype == Gridtypes.IronBarrier || nextgrid.gridtype == Gridtypes.StoneBarrier) {
      vmatchpositionearly = combatmovescript.finddoortarget (currentgrid, nextgrid);
      vmatchrotationearly = combatmovescript.finddoorangle (currentgrid, nextgrid);
    }

    Gridtypes thisaltitude;
    // Height is compared between the tile where the chain started and the landing tile, so the
    // whole chain counts as one rise or drop.
    thisaltitude = combatmovescript.altitudecheck (savecurrentgrid.fgridheight, nextgrid.fgridheight, nextgrid.gridtype);

    Gridtypes thisobstruction;
    thisobstruction = combatmovescript.obstructioncheck (false, currentgrid, nextgrid, thisaltitude);

    //Assign ladder match destinations
    if (thisobstruction == Gridtypes.LadderUp || thisobstruction == Gridtypes.LadderDown || thisobstruction == Gridtypes.ClimbWallUp || thisobstruction == Gridtypes.ClimbWallDown
      || thisobstruction == Gridtypes.FenceClimbWallUp || thisobstruction == Gridtypes.FenceClimbWallDown) {
      //Report the instance of this character to the animator for custom ladder matching
      Laddermove[] ladderstate = anim.GetBehaviours<Laddermove> ();
      for (int j = 0; j < ladderstate.Length; j++) {
        ladderstate [j].thischar = this;
      }
      
      //Change the approach and animation matching based on up or down
      if (thisobstruction == Gridtypes.LadderDown || thisobstruction == Gridtypes.ClimbWallDown || thisobstruction == Gridtypes.FenceClimbWallDown) {
        vmatchrotationearly = combatmovescript.findladderdownangle (currentgrid, nextgrid, othercollider);
        vmatchpositionearly = combatmovescript.findladderdownpos (currentgrid, nextgrid, vmatchpositionearly);
        ispecialanimation = combatmovescript.animbygrid (thisobstruction, combatscript.currentmove);
        print ("LADDERDOWN SETTING ANIMATION TO: " + ispecialanimation);
      }
      if (thisobstruction == Gridtypes.LadderUp || thisobstruction == Gridtypes.ClimbWallUp || thisobstruction == Gridtypes.FenceClimbWallUp) {
        vmatchpositionearly = combatmovescript.findladderup (savecurrentgrid, nextgrid, othercollider);
        ispecialanimation = combatmovescript.animbygrid (thisobstruction, combatscript.currentmove);
        print ("LADDERUP SETTING ANIMATION TO: " + ispecialanimation + " EARLY MATCH POSITION IS: " + vmatchpositionearly);
      }
      // For climbs, the obstruction type replaces the altitude so that effectsfromgridtype applies
      // climb effects instead of drop or rise effects.
      thisaltitude = thisobstruction; //Overwrite so changed to this for gethit effect categories
    }

    //Check for fence passthroughs
    bool bfencepassthrough = false;
    bool bfencepassthrough2 = false;
    // Two flags: the first means a fence on the near side of the crossing, the second a fence at
    // the landing. Drops check the near flag and rises check the landing flag.
    if (thisgrid == Gridtypes.FenceEdge || thisgrid == Gridtypes.FenceRiseOne || thisgrid == Gridtypes.FenceRiseTwo || thisgrid == Gridtypes.FenceRiseThree ||
      thisgrid == Gridtypes.FenceDropone || thisgrid == Gridtypes.FenceDroptwo || thisgrid == Gridtypes.FenceDropThree) {
      bfencepassthrough = true;
    }
    if (thisobstruction == Gridtypes.FenceEdge || thisobstruction == Gridtypes.FenceRiseOne || thisobstruction == Gridtypes.FenceRiseTwo || thisobstruction == Gridtypes.FenceRiseThree
      || thisobstruction == Gridtypes.FenceDropone || thisobstruction == Gridtypes.FenceDroptwo || thisobstruction == Gridtypes.FenceDropThree) {
      bfencepassthrough2 = true;
    }

    //Chasms override this destinations animation for non-fence pass throughs
    if (savenextgrid.gridtype == Gridtypes.Chasm) {
      if (bfencepassthrough == true) {
        if (bfencepassthrough2 == true) {
          ispecialanimation = combatmovescript.animbygrid (Gridtypes.FenceChasmFence, combatscript.currentmove);
        }
        else {
          ispecialanimation = combatmovescript.animbygrid (Gridtypes.FenceChasm, combatscript.currentmove);
        }
      }
      else if (bfencepassthrough2 == true) {
        ispecialanimation = combatmovescript.animbygrid (Gridtypes.ChasmFence, combatscript.currentmove);
      }
      else {
        ispecialanimation = combatmovescript.animbygrid (Gridtypes.Chasm, combatscript.currentmove);
      }
    }

    //Altitude overrides this destinations animation for altitude
    if (thisaltitude == Gridtypes.Dropone) {
      if (bfencepassthrough == true) {
        ispecialanimation = combatmovescript.animbygrid (Gridtypes.FenceDropone, combatscript.currentmove);
      }
      else {
        ispecialanimation = combatmovescript.animbygrid (Gridtypes.Dropone, combatscript.currentmove);
      }
    }
    if (thisaltitude == Gridtypes.DropTwo) {
      if (bfencepassthrough == true) {
        ispecialanimation = combatmovescript.animbygrid (Gridtypes.FenceDroptwo, combatscript.currentmove);
      }
      else {
        ispecialanimation = combatmovescript.animbygrid (Gridtypes.DropTwo, combatscript.currentmove);
      }
    }
    if (thisaltitude == Gridtypes.DropThree) {
      if (bfencepassthrough == true) {
        ispecialanimation = combatmovescript.animbygrid (Gridtypes.FenceDropThree, combatscript.currentmove);
      }
      else {
        ispecialanimation = combatmovescript.animbygrid (Gridtypes.DropThree, combatscript.currentmove);
      }
    }
    if (thisaltitude == Gridtypes.RiseOne) {
      if (bfencepassthrough2 == true) {
        ispecialanimation = combatmovescript.animbygrid (Gridtypes.FenceRiseOne, combatscript.currentmove);
      }
      else {
        ispecialanimation = combatmovescript.animbygrid (Gridtypes.RiseOne, combatscript.currentmove);
      }
    }
    if (thisaltitude == Gridtypes.RiseTwo) {
      if (bfencepassthrough2 == true) {
        ispecialanimation = combatmovescript.animbygrid (Gridtypes.FenceRiseTwo, combatscript.currentmove);
      }
      else {
        ispecialanimation = combatmovescript.animbygrid (Gridtypes.RiseTwo, combatscript.currentmove);
      }
    }
    if (thisaltitude == Gridtypes.RiseThree) {
      if (bfencepassthrough2 == true) {
        ispecialanimation = combatmovescript.animbygrid (Gridtypes.FenceRiseThree, combatscript.currentmove);
      }
      else {
        ispecialanimation = combatmovescript.animbygrid (Gridtypes.RiseThree, combatscript.currentmove);
      }
    }

    //Apply effects and animate touching
    combatscript.effectsfromgridtype (this, thisaltitude);
        
    print (">>>>>>>>>>>>>>specialtransition is firing, animation is this: " + ispecialanimation);
    anim.SetInteger ("special", ispecialanimation);
  }

  void teleporttransition (int ispecialanimation, gridcellscript nextgrid) {
    //Activate tile effects on all the grids in the loop except the destination
    for (int i = 0; i < tmovepath.Length - 1; i++) {
      gridcellscript thisgrid = tmovepath [i].GetComponent<gridcellscript> ();
      combatscript.effectsfromgridtype (this, thisgrid.gridtype);
    }
    combatscript.imovesleft = 0;

    // The move resolves straight to the last point. Touchdown later uses this index as the end of
    // the path.
    ipathpoint = ipathlength - 1;
    vmatchdestination = tmovepath[ipathpoint].position;
    Vector3 destdirection = vmatchdestination - transform.position;
    destdirection.y = 0; //Maintain a flat movement facing
    transform.rotation = Quaternion.LookRotation (destdirection);

    specialmove[] statepointmatch = anim.GetBehaviours<specialmove> ();
    for (int j = 0; j < statepointmatch.Length; j++) {
      statepointmatch [j].thischar = this;
    }

    //Ready to swap pcs if needed
    swapmove[] swaplogic = anim.GetBehaviours<swapmove> ();
    for (int j = 0; j < swaplogic.Length; j++) {
      swaplogic [j].thischar = this;
    }

    anim.SetInteger ("special", ispecialanimation);
  }

  public void teleportswappcs () {
    //On swaps, we know this move has a swap move, so cancel out if PC continues null to avoid errors
    if (combatscript.currentmove.swapmovefm == null) {
      return;
    }

    gridcellscript newpcgrid = tmovepath [ipathpoint].GetComponent<gridcellscript> ();
    charactercombatmovement otherpc = newpcgrid.whosingrid;
    // A swap only happens with a character on the same side; it is sent to this character's start
    // tile with an empty forced-move path.
    if (otherpc != null && otherpc.charcombatsheet.bispc == charcombatsheet.bispc) {
      gridcellscript swapdestination = tmovepath [0].GetComponent<gridcellscript> ();
      gridcellscript[] noforcedmovepath = new gridcellscript[0]; //No path
      otherpc.forcedmovepath (swapdestination, newpcgrid.transform, combatscript.currentmove.swapmovefm, noforcedmovepath);
    }
  }

  public void touchdown () {
    //Current Grid
    bisendofline = false; //Flag for end of movement

    // The zone is dropped on the tile being left, before currentcell changes, so a move paints a
    // trail behind the mover.
    spawnmovezone (currentcell);

    currentcell = tmovepath[ipathpoint].GetComponent<gridcellscript> ();
    newlosposition (); //On every new tile, check for Line of Sight position

    combatscript.checktileeffects (this, currentcell);

    thisobjective = currentcell.hexobjective;
    // Only PCs trigger active objectives that have not fired yet, and they pause the path until
    // the action completes.
    if (thisobjective && thisobjective.gameObject.activeInHierarchy == true && thisobjective.bobjectivetriggered == false && charcombatsheet.bispc == true) {
      barriveactionpending = true;
    }

    //Focus the camera on the movement for camera control
    walkmaster.vfocus = walkmaster.oactivemover.transform.position;

    bskipstylemovement = false; //Done pushing doors so reset until the end of the next movement
    bladderskip = false; //Done climbing lader or wall, reset for next move

    // At the last point the path ends. An arrive action still runs first, and its completion
    // chooses between end of line and next tile through bisendofline.
    if (ipathpoint == ipathlength - 1) { //End of Path
      bisendofline = true; //Flag for end of specific movement
      if (barriveactionpending == true) {
        tdarriveaction ();
      }
      else { 
        tdendofline ();
      }
    }
    else if (barriveactionpending == true) {
      tdarriveaction ();
    }
    else {
      tdnexttile ();
    }
  }

  //Touchdowns
  public void tdendofline () {
    vwaypointloc = currentcell.transform.position; //Update position for animator root motion match
    anim.SetFloat ("Dist", 0.0f);
    anim.SetInteger ("special", 0);
    bismoving = false;
    anim.SetBool ("movement", false);
    combatmaster.bcombatcontrolson = false;

    thismoveszonemaster = null;

    // A fleeing character returns control through donefleeing instead of continuing the combat
    // move.
    if (bforcedflee == false) {
      combatscript.continuemove ();
    }
    else {
      donefleeing ();
    }
  }

  public void tdnexttile () {
    bnewtile = true;
  }

  public void tdarriveaction () {
    if (thisobjective.tobjectivedirection) {
      turntoface (thisobjective.tobjectivedirection, 0.0f);
    }
    firespecialanimation (thisobjective.ipcaction);
  }

  public void tdarriveeventstrigger () {
    thisobjective.objectivego ();
  }

  public void tdarriveactiondone () {
    if (bisendofline == true) {
      tdendofline ();
    }
    else {
      tdnexttile ();
    }
    // The flag is cleared after the next step is queued. tdnexttile only sets bnewtile, and Update
    // keeps skipping while the flag stays set until this line.
    barriveactionpending = false;
  }

  //Zones
  void spawnmovezone (gridcellscript zonecell) {
    combatzonescript thiszone = combatscript.currentmove.movezone;
		// Zones are only placed on open or actor tiles, so doors, obstacles and existing zones
		// keep their type. && binds tighter than ||, so any null zone returns first.
		if (thiszone == null || zonecell.gridtype != Gridtypes.Open && zonecell.gridtype != Gridtypes.Actor && zonecell.gridtype != Gridtypes.ActorThreatened) {
      return;
    }

		// One zone master is shared by all tiles a single move paints, and it is reset at the end
		// of the line. Its slot in zonemasters, and the zonecells and ozoneparticles arrays, are
		// indexed by counters with no bound check here.
		if (thismoveszonemaster == null) { //Create a new zone controller for the zone this move spawns
			GameObject clonemaster = Instantiate (combatscript.ozonemasterprefab, combatscript.transform.position, combatscript.transform.rotation);
			thismoveszonemaster = clonemaster.GetComponent<combatzonemaster> ();
			combatscript.zonemasters [combatscript.izonemastercount] = thismoveszonemaster; //Give it a number in the array
			thismoveszonemaster.iduration = thiszone.iduration; //The duration of the move is the duration of this particular zone effect
			thismoveszonemaster.zoneinitiator = combatscript.currentcombatant;
			combatscript.izonemastercount++;
		}

    if (thiszone.bblockingzone == true) { //Set to blocking
      zonecell.gridtype = Gridtypes.Zone;
    } 
    else {
      if (combatscript.currentcombatant.bispc == false) {
        zonecell.gridtype = Gridtypes.OpenZoneFoe;
      }
      else {
        zonecell.gridtype = Gridtypes.OpenZonePC;
      }
    }
    zonecell.hexzone = thiszone;

    //Add this grid to the master array for colors tracking
    thismoveszonemaster.zonecells [thismoveszonemaster.icount] = zonecell;
    zonecell.zonemaster = thismoveszonemaster;

    //Assign the particle to the grid
		GameObject clonezone = Instantiate (thiszone.findzoneparticlesbystyle (combatscript.currentcombatant.FightingStyle), zonecell.transform.position, zonecell.transform.rotation);
    zonecell.ozoneparticle = clonezone;
    thismoveszonemaster.ozoneparticles [thismoveszonemaster.icount] = clonezone;
    thismoveszonemaster.icount++;
  }

  void OnTriggerEnter (Collider other) {
    if (other.gameObject.tag == "Grid") {
    }
  }

  //HomeGrid
  public void newhomegrid (bool bwipehalo) {
    //Clear any old ones
    if (homegrid) {
      homegrid.cleargrid ();
    }

    //Clear the highlight tiles
    if (bwipehalo == true) {
      combatscript.currentcombatgrid.changegridhalo (Gridtypes.Open, homegrid);
    }

    homegrid = currentcell;
    homegrid.occupygrid (this);
    // The threatened state is read off the new home tile's type at the moment it is occupied.
    if (homegrid.gridtype == Gridtypes.Threatened || homegrid.gridtype == Gridtypes.ActorThreatened || homegrid.gridtype == Gridtypes.Threatenedbutlast) {
      charcombatsheet.bisthreatened = true;
    }
    else {
      charcombatsheet.bisthreatened = false;
    }
  }

  public void nohomegrid () {
    homegrid.cleargrid ();
    homegrid = null;
  }

  //Special attack
  public void specialmovepath (float fstart, float fend, AnimationMatchStages matchstage, float fvertoffset, float foutoffset, float frotateoffset) {
    StartCoroutine (matchspecialmove (fstart, fend, matchstage, fvertoffset, foutoffset, frotateoffset));
  }

  IEnumerator matchspecialmove (float fstart, float fend, AnimationMatchStages matchstage, float fvertoffset, float foutoffset, float frotateoffset) {
    // Waits one frame so the state that called this has become current before the match is
    // computed.
    yield return null;
    
    //Wait until an animation that isn't incorrectly in transition fires to make or break the settings
    while (this.anim.IsInTransition(0)) {
      print ("waiting for a frame because animations are in transition");
      yield return null;
    }

    //Default to the destination match point
    Vector3 vmatchposition = vmatchdestination;
    Quaternion qmatchrotation = qmatchdirection;

    if (matchstage == AnimationMatchStages.Destination) {
      vmatchposition = vmatchdestination;
      vmatchposition += Vector3.down * fvertoffset; //Going down feels more natural that up for matching
      Vector3 vapproachforward = qmatchrotation * Vector3.forward;
      vapproachforward = Quaternion.AngleAxis (frotateoffset, Vector3.up) * vapproachforward; //Rotate the match
      qmatchrotation = Quaternion.LookRotation (vapproachforward);
      vmatchposition += vmatchrotationearly.normalized * foutoffset; //Destination match pushed out distance
      print ("using destination matchstage, changing this rotation: " + vmatchrotationearly + " to this: " + qmatchrotation);
    }

    //Automatically adjust matching for approach to match for motion matching
    if (matchstage == AnimationMatchStages.Initial) {
      print ("starting matchstage initial using this rotation match: " +vmatchrotationearly+ " and this position match: " + vmatchpositionearly);

      vmatchposition = vmatchpositionearly;
      vmatchposition += Vector3.down * fvertoffset; //Going down feels more natural that up for matching
      vmatchrotationearly = Quaternion.AngleAxis (frotateoffset, Vector3.up) * vmatchrotationearly; //Rotate the match
      vmatchposition += vmatchrotationearly.normalized * foutoffset; //Early match pushed out x units on direction
      // Match directions point outward from the obstruction, so the body faces the reverse to look
      // into the move. For example, an early direction of (0,0,1) with offset 0.5 moves the target
      // 0.5 forward and faces (0,0,-1).
      qmatchrotation = Quaternion.LookRotation (-vmatchrotationearly); //Invert the direction since the move is internal
      print ("using initial matchstage, changing this rotation: " + vmatchrotationearly + " to this: " + qmatchrotation);
      print (" and this position match: " + vmatchposition);
    }

    if (matchstage == AnimationMatchStages.Late) {
      vmatchposition = vmatchpositionlate;
      vmatchposition += Vector3.down * fvertoffset; //Going down feels more natural that up for matching
      vmatchrotationlate = Quaternion.AngleAxis (frotateoffset, Vector3.up) * vmatchrotationlate; //Rotate the match
      vmatchposition += vmatchrotationlate.normalized * foutoffset; //Early match pushed out x units on direction
      qmatchrotation = Quaternion.LookRotation (-vmatchrotationlate); //Invert the direction since the move is internal
      print ("using late matchstage, changing this rotation: " + vmatchrotationlate + " to this: " + qmatchrotation);
    }

    //Trigger the actual movement in root motion
    print ("BEGIN CENTERING MOVE TO TO END HERE: " + vmatchposition + "WITH THIS ROTATION: " + qmatchrotation + " AND THIS TIMING: " + fstart + " " + fend);
    anim.MatchTarget (vmatchposition, qmatchrotation, AvatarTarget.Root, new MatchTargetWeightMask (new Vector3 (1, 1, 1), 1.0f), fstart, fend);
  }

  public void forcedfleepath (gridcellscript FMdestination, Transform tattacktarget, attackforcedmovement thisfm) {
    //Custom method to handle forcedmovement logic to deal betwene the fact naturally
    //a gethit state occurs first, then broken to play the fear before returning the
    //character's controls.

    //Start by facing the flee.  There is no rotation by design so tails look natural
    //When trailing away from the caster
    bforcedflee = true;
    turntoface (tattacktarget, 0.0f);
    anim.SetBool ("reaction", false);

    //Start the fear and it's animation which exits into the gethit
    anim.SetBool ("movement", true);
    anim.SetInteger ("special", thisfm.iFManim);

    //Skip the more standard gethit matching and pass off to the move script
    //start the fear animation
    ifleeindex = combatscript.readytoflee (this, FMdestination, thisfm);
  }

  public void startfleeing (Transform[] tthismovepath) {
    //Call match function here to come back after animation
    charmovego (tthismovepath);
  }

  public void donefleeing () {
    //Trigger end of fleeing
    bforcedflee = false;
    newhomegrid (true);
    combatscript.fleecomplete (this, ifleeindex);
  }

  public void forcedmovepath (gridcellscript FMdestination, Transform tattacktarget, attackforcedmovement thisfm, gridcellscript[] newfmpath) {
    fmpath = newfmpath;
    // Knockbacks are aimed from the attacker instead of the strike point when the attack strikes
    // from its attacker or hits the victim's own cell.
    tattacktarget = attackloc (tattacktarget);

    //For the battle winner knowing what has happened when the loser gets up
    combatscript.currentmove = thisfm.fmmove; //Save the move type for this effect in case we need it

    //Out of movelogic for flees like taunts
    //because they need to return control to the moved character
    if (thisfm.fmovetype == ForcedMoveTypes.Taunt || thisfm.fmovetype == ForcedMoveTypes.Flee) {
      forcedfleepath (FMdestination, tattacktarget, thisfm);
      return;
    }

    //Save the info
    int ianimationtouse = thisfm.iFManim;
    // The grid is committed to the destination at once, before the animation plays. Tile effects
    // along fmpath are applied later in findKBhex.
    currentcell.cleargrid ();
    currentcell = FMdestination;
    newlosposition ();

    vattackorigin = tattacktarget.position; //The origin of the attack so we can face it
    vmovematchdestination = FMdestination.transform.position; //For matching - guided center match
    // The match target is raised by one unit above the destination tile.
    vmovematchdestination.y = vmovematchdestination.y + 1.0f; //Approach feels more natural that this way

    //Report the instance of this character to the animator for custom matching
    knockbackfly[] statepointmatch = anim.GetBehaviours<knockbackfly> ();
    for (int j = 0; j < statepointmatch.Length; j++) {
      statepointmatch [j].thischar = this;
    }
    pronestand[] pronestate = anim.GetBehaviours<pronestand> ();
    for (int j = 0; j < pronestate.Length; j++) {
      pronestate [j].thischar = this;
    }

    //Find the direction to spawn the move - interestingly, doesn't work unless it's processed here
    vattackorigin.y = 0;
    Vector3 vmypos = transform.position;
    vmypos.y = 0;
    Vector3 vworldpos = vattackorigin - vmypos;
    gethitfromthisangle = Quaternion.LookRotation (vworldpos);

    float fangletoattack = Quaternion.Angle (transform.rotation, gethitfromthisangle);
    bool bbacktowardsattacker = true;
    if (thisfm.fmovetype == ForcedMoveTypes.Pull) { //Special exception for pulls, flip this flag
      bbacktowardsattacker = false;
    }
    
    // If the attacker is more than 90 degrees off the facing, the match rotation is flipped so the
    // character lands facing its current way. For pulls the Backturned flag is inverted.
    if (fangletoattack > 90) {
      gethitfromthisangle = gethitfromthisangle * Quaternion.Euler (0, 180, 0);
      anim.SetBool ("Backturned", bbacktowardsattacker);
    }
    else {
      anim.SetBool ("Backturned", !bbacktowardsattacker);
    }

    anim.SetBool ("reaction", true);
    anim.SetInteger ("special", ianimationtouse);

    //The turning is handled by core logic in animator for knockback, so no matchpoints there
  }

  public void fknockbackpath (float fstart, float fend) {

    if (FMwallcrashbane) {
      charcombatsheet.copabane (FMwallcrashbane, true);
      FMwallcrashbane = null;
    }
    //Start coroutine to trigger on post gethit knockback
    StartCoroutine (findKBhex (fstart, fend, gethitfromthisangle));
  }

  IEnumerator findKBhex (float fstart, float fend, Quaternion gethitfromthisangle) {
    //Wait until an animation that isn't incorrectly in transition fires to make or break the settings
    while (this.anim.IsInTransition(0)) {
      yield return null;
    }

    //Apply an grid effects after gethit (and trigger flying if needed)
    for (int i = 1; i < fmpath.Length; i++) {
      if (fmpath[i] != fmpath[i - 1]) { //Don't repeatedly apply if they didn't move
        combatscript.checktileeffects (this, fmpath[i]);
      }
    }

    //Trigger the actual movement in root motion
    anim.MatchTarget (vmovematchdestination, gethitfromthisangle, AvatarTarget.Root, new MatchTargetWeightMask (new Vector3 (1, 1, 1), 1.0f), fstart, fend);
  }

	public void movementloson () {
    if (gameObject.tag == "PC") { //Swap LOS
      // The byte cast wraps any value above 255.
      thisplayerlos.ViewRadiusInTiles = (byte)imovingsightrange; //Move seasight up
    }
  }

  public void movementlosoff () {
    if (gameObject.tag == "PC") { //Swap LOS
      thisplayerlos.ViewRadiusInTiles = (byte)istandingsightrange; //Return to eagle eye up
      combatscript.currentcombatgrid.losscript.thismanager.UpdateViewers (true); //Update the view
    }
  }

	//General firing animations
	public void firespecialanimation(int ianimation){
    anim.SetInteger ("special", ianimation);
  }

	public void firegethitanimation (int ianimation, Transform tattacktarget) {
    // An animation of 0 means none was given, so it falls back to clip 9.
    if (ianimation == 0) { //Fallback common simple gethit is walkback
      ianimation = 9;
    }
    tattacktarget = attackloc (tattacktarget);

    //Find the direction to spawn the move
    Vector3 vattackorig = tattacktarget.position;
    vattackorig.y = 0;
    Vector3 vmypos = transform.position;
    vmypos.y = 0;
    Vector3 vworldpos = vattackorig - vmypos;
    gethitfromthisangle = Quaternion.LookRotation (vworldpos);

    //Given the angle of attack compared to my character's front and his back - put attacker somewhere in that
    float fdirectionangleoffront = Quaternion.Angle (transform.rotation, gethitfromthisangle);
    // Each angle has 90 subtracted to centre it on zero. An attacker straight ahead gives
    // Leftangle -90; one directly behind gives +90.
    float fdirectionangleofback = Quaternion.Angle (transform.rotation * Quaternion.Euler (0, 90, 0), gethitfromthisangle);
    float fanimleft = fdirectionangleoffront - 90;
    float fanimfront = fdirectionangleofback - 90;
    anim.SetFloat ("Frontangle", fanimfront);
    anim.SetFloat ("Leftangle", fanimleft);
    anim.SetInteger ("special", ianimation);
  }

  public void turntoface (Transform tpointtoface, float fyoffset) {
    Vector3 vmypos = transform.position;
    Vector3 vdestination = tpointtoface.position;
    Vector3 destdirection = vdestination - vmypos;
    destdirection.y = 0; //Maintain a flat movement facing
    this.transform.rotation = Quaternion.LookRotation (destdirection) * Quaternion.Euler (0, fyoffset, 0);
  }
  
  public void prone (bool bgoprone) {
    anim.SetBool ("Prone", bgoprone);
  }

  Transform attackloc (Transform attacktarget) {
    if (combatscript.currentattack == null || combatscript.currentattackcell == null) {
      return combatscript.currentcombatant.transform;
    }

    // Ranged strikes on another cell turn toward the attack cell's target; other strikes turn
    // toward the combatant.
    if (combatscript.currentattack.bstrikefromattacker || combatscript.currentattackcell == currentcell) {
      return combatscript.currentcombatant.transform;
    }
    return attacktarget;
  }
  
  //Fightingstyle
  public void fightstyle (WeaponStyles styletouse) {
    // Every style flag is cleared first so only one blend set stays active. Both spell styles
    // share "spellcaster".
    anim.SetBool ("shieldwarrior", false);
    anim.SetBool ("spellcaster", false);
    anim.SetBool ("dualwarrior", false);
    anim.SetBool ("twohandwarrior", false);
    anim.SetBool ("spearwarrior", false);
    anim.SetBool ("bowarcher", false);

    if (styletouse == WeaponStyles.WeaponAndShield) {
      anim.SetBool ("shieldwarrior", true);
    }
    if (styletouse == WeaponStyles.Pyromancy) {
      anim.SetBool ("spellcaster", true);
    }
    if (styletouse == WeaponStyles.Cryromancy) {
      anim.SetBool ("spellcaster", true);
    }
    if (styletouse == WeaponStyles.DualWeapons) {
      anim.SetBool ("dualwarrior", true);
    }
    if (styletouse == WeaponStyles.TwoHandedSwing) {
      anim.SetBool ("twohandwarrior", true);
    }
    if (styletouse == WeaponStyles.Spear) {
      anim.SetBool ("spearwarrior", true);
    }
    if (styletouse == WeaponStyles.BowArrow) {
      anim.SetBool ("bowarcher", true);
    }
  }

  //Fade in and out of reality for swapping pcs
  public void visbility (bool bvisible) {
    for (int j = 0; j < renderers.Length; j++) {
      renderers [j].enabled = bvisible;
    }
  }

  //Line of sight
  public void newlosposition () {
    if (thisplayerlos) {
      thisplayerlos.transform.position = transform.position;
      thisplayerlos.gameObject.SetActive (true); //Make sure they're on
    }
  }

  public void losoff () {
    thisplayerlos.gameObject.SetActive (false);
  }
}
