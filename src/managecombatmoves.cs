using UnityEngine;

/// <summary>
/// Works out movement types and animations between grid cells, using spherecasts for ledges,
/// fences, ladders and climbable walls. It also triggers doors and traps on the moving character's
/// path.
/// </summary>
public class managecombatmoves : MonoBehaviour {

	//define variables
	private Transform[] tmovepath = new Transform[1];
	private combatmaster combatscript;
	public charactercombatmovement movingchar;
	private int ipathlength;
	private int ipathpoint;
	private bool bnewtile;
	private bool bismoving;
	private bool bspecialmove;
	private Vector3 vdestination;
	private Vector3 vmatchdestination;
	public float fheight1;
	public float fheight2;
	public float fheight3;

	//start a movement when prompted by movemaster
	public void movego (Transform[] tthismovepath, charactercombatmovement thismovingchar)
	{
		// Combat controls stay off from here on. Switching them back on has to happen wherever the
		// move finishes.
		combatmaster.bcombatcontrolson = false;
		movingchar = thismovingchar;

		//Here we prompt the character to actually move, and give animation pointers as to how
		movingchar.charmovego (tthismovepath);
	}

	public void touchdown () {
		movingchar.touchdown ();
	}

	private void Start ()
	{
		combatscript = gameObject.GetComponent<combatmaster>() ;

	}

	//find out which animation to play for each occasion
	public void animationguide (bool bnarrow, gridcellscript checkgrid, gridcellscript currentgrid, gridcellscript nextgrid, out Vector3 guideposition, out Vector3 guiderotation, out Collider thiscollider) {

		bool bshow = false;

		Vector3 voriginbase = currentgrid.transform.position;
		Vector3 vtargetbase = nextgrid.transform.position;

		Vector3 vtarget;

		//set origin for overshoot detection; if it's a fenced tile, we use those as origins...
		if (currentgrid.gridtype == Gridtypes.Fence) vtarget = voriginbase;
		else if (nextgrid.gridtype == Gridtypes.Fence) vtarget = vtargetbase;
		else vtarget = (voriginbase + vtargetbase)/2;
	
		// Both cast points start from the same horizontal spot: a fence cell's centre, or else the
		// midpoint between the cells.
		Vector3 vorigin = vtarget;

		//if it's a fence lets call our initial spherecast from below the fence, so we don't hit it
		if (voriginbase.y > vtargetbase.y) {
			vtarget.y = voriginbase.y + 10;
			vorigin.y = vtargetbase.y;
		} else {
			vtarget.y = vtargetbase.y + 10;
			vorigin.y = voriginbase.y;
		}

		findobstacle (bnarrow, bshow, vtarget, vorigin, checkgrid.transform.position, out guideposition, out guiderotation, out thiscollider);

	} //end animation guide function

	//this function casts spherecasts into the appropriate locations to find obstacles between cells
	//this is mostly used to find walls and fences so that our stealth character can animate appropriately
	private void findobstacle (bool bnarrow, bool bchecking, Vector3 startpoint, Vector3 endheight, Vector3 checkpoint, out Vector3 animationpoint, out Vector3 animationrotation, out Collider thiscollider) {
		
		float fdistance = Vector3.Distance (startpoint, endheight);

		// Layers 10 and 11 are left out of every cast in this obstacle search.
		int ilayermask = (1<<10) | (1<<11);
		ilayermask = ~ilayermask;

		if (bchecking) print ("raycasting down at grid with this startpoint: " + startpoint);
		//step 1: check distance down to the stock ground for two grids

		RaycastHit baseground;
		float scanwidth= 0.75f;
		if (bnarrow) scanwidth = 0.5f;
		// The return value is not checked. On a miss, baseground stays default: point is zero and
		// collider is null, and the lines below carry on with those values.
		Physics.SphereCast (startpoint, scanwidth, Vector3.down, out baseground, fdistance, ilayermask,QueryTriggerInteraction.Ignore);
		RaycastHit hitcheck = baseground;

		//step 2: now that that's done recalibrate endheight to the base's yposition and then instance a new vector which overshoot the target slightly
		Vector3 vendripyposition = checkpoint;
		vendripyposition.y = baseground.point.y;

		// The checkpoint is levelled to the hit's height, so this offset stays horizontal.
		Vector3 voverpoint = vendripyposition - baseground.point;

		// Pushes the point past the checkpoint to 2.5 times the offset. For example, an offset of
		// (1,0,0) from the hit at (0,y,0) gives a start point of (2.5,y,0). The cast then comes
		// back toward the hit and strikes the obstacle's far face.
		voverpoint = (2.5f * voverpoint) + baseground.point;

		if (bchecking) print ("Base collider: " + baseground.collider.gameObject + " overshoot point:" + voverpoint);

		RaycastHit[] hitchecks = Physics.SphereCastAll (voverpoint, 0.1f, (baseground.point - vendripyposition).normalized, 15f, ilayermask, QueryTriggerInteraction.Ignore);

		for (int i = 0; i < hitchecks.Length; i++) {
			// Only a hit on the same collider as the first cast is used. Otherwise the first hit
			// stays, with its normal and point.
			if (hitchecks[i].collider == baseground.collider) {
				hitcheck = hitchecks [i];
				break;
			}
		}

		//that should be the collider that we hit on our overshoot
		thiscollider = hitcheck.collider;

		//quickly set the animation rotation to the normal of the object we just collided with before we create a new target
		Vector3 vnormalrot = hitcheck.normal;	
		// The normal is flattened so the rotation only turns around the vertical axis.
		vnormalrot.y = 0f;
		animationrotation = vnormalrot;

		if (bchecking) print ("FINDING ANIMATION GUIDES, CHECKHIT COLLIDEER: " + thiscollider.gameObject + " CHECKHIT LOCATION: " + hitcheck.point + " INITIAL HIT LOCATION: " + baseground.point + " ROTATION: " + vnormalrot + " OVERSHOOTORIGIN: " + voverpoint + " <<<<<<<<<<<<<<<<<<<<<<<<<<<<<");

		//we should find the hit spot; but the elevation needs to be adjusted to remain elevated
		Vector3 vtopelevation = hitcheck.point;
		// The animation point takes the first hit's height, so it sits at the obstacle's top and
		// not where the side cast struck.
		vtopelevation.y = baseground.point.y;
		//rotation remains the same based on the original hit location; instead of doing a differential we are just going to go with straight rotation

		animationpoint = vtopelevation;
	}

	//This function determines if this grid touches something, using a spherecast. Used for NPC's right now
	public Vector3 findbarrier (Vector3 startpoint, Vector3 endpoint) {

		int ilayermask = (1<<10) | (1<<11);
		ilayermask = ~ilayermask;

		float fdistance = Vector3.Distance (startpoint, endpoint);

		//check distance between
		RaycastHit connection;

		Vector3 vdirection = (endpoint -startpoint).normalized;

		// Returns connection.point even on a miss, which is the zero vector.
		Physics.SphereCast (startpoint, 0.1f, vdirection, out connection, fdistance, ilayermask,QueryTriggerInteraction.Ignore);
		print("findbarrier running, finding this object: " + connection.collider);
		return connection.point;

	}

	//This function determines if this grid touches something, using a spherecast. Used for NPC's right now
	public Vector3 findbarrierangle (Vector3 startpoint, Vector3 endpoint) {

		// Only layer 10 is left out here, unlike findbarrier. The wide radius of 0.9 catches door
		// frames, and the result is a flattened normal.
		int ilayermask = (1<<10);
		ilayermask = ~ilayermask;

		float fdistance = Vector3.Distance (startpoint, endpoint);

		//check distance between
		RaycastHit connection;

		Vector3 vdirection = (endpoint -startpoint).normalized;

		Physics.SphereCast (startpoint, 0.9f, vdirection, out connection, fdistance, ilayermask,QueryTriggerInteraction.Ignore);
		Vector3 vangle = connection.normal;
		vangle.y = 0f;
		return vangle;

	}

	public Vector3 finddefaultinterum (gridcellscript currentgrid, gridcellscript nextgrid) {

		Vector3 vinterum = (currentgrid.transform.position + nextgrid.transform.position)/2;
		return vinterum;
	}

	//this function tells us whether the potential route crosses an obstruction of some kind
	public Gridtypes obstructioncheck (bool bnarrow, gridcellscript currentgrid, gridcellscript nextgrid, Gridtypes currenttype) {
		//a "barrier" is like a wall, a door, or an object which would need to move to proceed down this route
		//a "glitch" is an object which would ordinarily stop a move, but this is a special move that ignores it!

		bool bshow = false;

		Vector3 vanimationpoint, vanimationrotation;
		Collider cobstruction;
		// currentgrid is passed as the check cell, so the overshoot aims past the centre of the
		// cell being left.
		animationguide(bnarrow, currentgrid, currentgrid, nextgrid, out vanimationpoint, out vanimationrotation, out cobstruction);

		if (cobstruction == null) {
			if (bshow) print (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>no colliders found returning this type: " + currenttype);
			return currenttype;
		}

		if (bshow) print ("OBSTRUCTION POSITION: " + vanimationpoint);
							
		if (bshow) print("COLLIDER BEING CHECKED IS: " + cobstruction + " OBSTRUCTION HEIGHT: " + vanimationpoint.y + " CURRENTGRID ADJUSTED HEIGHT: " + currentgrid.transform.position.y + .5f + " NEXTGRID ADJUSTED HEIGHT: " + nextgrid.transform.position.y + .5f);

		//This data sets we're reffering to - the specific relevant move types and animations for specific obstruction situations

		//if ladders exist on some part, limit our check to those cases between a grid and actors, grids, or ladders.
		//why? i want ladders to work with each other, and otherwise hault things
		if (cobstruction.gameObject.name.Contains("Ladder")) {
			if (currentgrid.gridtype == Gridtypes.Null || currentgrid.gridtype == Gridtypes.Actor || currentgrid.gridtype == Gridtypes.Fence) {
				if (nextgrid.gridtype == Gridtypes.Null || nextgrid.gridtype == Gridtypes.Actor || nextgrid.gridtype == Gridtypes.Fence) {

					if (currenttype == Gridtypes.RiseOne || currenttype == Gridtypes.RiseTwo || currenttype == Gridtypes.RiseThree) currenttype = Gridtypes.LadderUp;
					if (currenttype == Gridtypes.Dropone || currenttype == Gridtypes.DropTwo || currenttype == Gridtypes.DropThree) currenttype = Gridtypes.LadderDown;

					return currenttype;
				}
			}
		}

		//climb walls; grids that the stock WIER script finds can be checked for a special graphic, so we only require the neighbor grid
		if (cobstruction.gameObject.name.Contains("Climb")) {
			if (currentgrid.gridtype == Gridtypes.Null || currentgrid.gridtype == Gridtypes.Actor || currentgrid.gridtype == Gridtypes.Fence) {
				if (nextgrid.gridtype == Gridtypes.Null || nextgrid.gridtype == Gridtypes.Actor || nextgrid.gridtype == Gridtypes.Fence) {

					if (currenttype == Gridtypes.RiseOne || currenttype == Gridtypes.RiseTwo || currenttype == Gridtypes.RiseThree) {
						
						// The wall counts as a fence climb only when the hit lies more than 0.5
						// above both cell heights.
						if (vanimationpoint.y > (currentgrid.transform.position.y + .5f) && vanimationpoint.y > (nextgrid.transform.position.y + .5f)) { 
							currenttype = Gridtypes.FenceClimbWallUp;
						} else currenttype = Gridtypes.ClimbWallUp;
					}

					if (currenttype == Gridtypes.Dropone || currenttype == Gridtypes.DropTwo || currenttype == Gridtypes.DropThree) {

						if (vanimationpoint.y > (currentgrid.transform.position.y + .5f) && vanimationpoint.y > (nextgrid.transform.position.y + .5f)) { 
							currenttype = Gridtypes.FenceClimbWallDown;
						} else currenttype = Gridtypes.ClimbWallDown;
					}
						
					return currenttype;
				}
			}
		}

		//if it does not qualify, and we actually hit something, let's assume they're otherwise impassable.
		//Let's do a final height check; if the barrier is significantly above the move, we'll allow it but change the type to FENCE to show we are travelling under one
		if (vanimationpoint.y > (currentgrid.transform.position.y + .5f)) {

			if (vanimationpoint.y > (nextgrid.transform.position.y + .5f)) {

				if (bshow) print (">>>>>>>>>>>>>>>>>>>>>>>RETURNING AN OBSTRUCTION FROM THIS COLLIDER: " + cobstruction.gameObject + " AT THIS POSITION: " + vanimationpoint);
					
				//Fence Animations conversion

				if (bshow) print ("checking this currenttype: " + currenttype);
								

				bool bconverted = false;

				if (currenttype == Gridtypes.Dropone) {
					currenttype = Gridtypes.FenceDropone;
					bconverted = true;
				}
				if (currenttype == Gridtypes.DropTwo) {
					currenttype = Gridtypes.FenceDroptwo;
					bconverted = true;
				}
				if (currenttype == Gridtypes.DropThree) {
					currenttype = Gridtypes.FenceDropThree;
					bconverted = true;
				}
				if (currenttype == Gridtypes.RiseOne) {
					currenttype = Gridtypes.FenceRiseOne;
					bconverted = true;
				}
				if (currenttype == Gridtypes.RiseTwo) {
					currenttype = Gridtypes.FenceRiseTwo;
					bconverted = true;
				}
				if (currenttype == Gridtypes.RiseThree) {
					currenttype = Gridtypes.FenceRiseThree;
					bconverted = true;
				}
				if (!bconverted) {
					currenttype = Gridtypes.FenceEdge;
				}
			}
		}

		return currenttype;
		
	}

	//now to check the animation we take from a certain gridtype
	public int animbygrid (Gridtypes gridtype, combatmove thismove) {
		// Returns the first matching entry's animation. Without a match it logs and returns 0.
		for (int i = 0; i < thismove.Grid_Type_Moves.Length; i++) {
			if (gridtype == thismove.Grid_Type_Moves [i].Gridtype) {
				if (thismove.Grid_Type_Moves.Length >= i) {
					return thismove.Grid_Type_Moves [i].Animation;
				} else {
					break;
				}
			}
		}
		print ("ERROR: this move power does not have a gridtypemove for this grid type");
		return 0;
	}

	//check everything used by the algorithm to determine how to animate this node
	public void transitionvalue (gridcellscript currentgrid, gridcellscript nextgrid, out Movetypes thismovetype, out int itransitioncode) {

		bool bshow = false;

		// Logging is only switched on for one fixed pair of cell coordinates.
		if (currentgrid.icoord1 == -5 && currentgrid.icoord2 == 5 && nextgrid.icoord1 == -4 && nextgrid.icoord2 == 5) {
			bshow = true;
			print ("transitionvalues is firing, testing this grid: " + nextgrid);
		}

		//starting values
		Gridtypes transitiongridtype = nextgrid.gridtype;
		combatmove thismove = combatscript.currentmove;
		int i = 0;
		// Entry 0 of Grid_Type_Moves serves as the default when no entry matches, so every move
		// needs at least one entry.
		thismovetype = thismove.Grid_Type_Moves[0].MoveType;
		itransitioncode = thismove.Grid_Type_Moves[0].Animation;

		//now we can look to see if we need to overwrite them
		transitiongridtype = altitudecheck (currentgrid.fgridheight, nextgrid.fgridheight, transitiongridtype);
		if (bshow) print ("altitudecheck returns: " + transitiongridtype);
		transitiongridtype = obstructioncheck (true, currentgrid, nextgrid, transitiongridtype);
		if (bshow) print ("transitionvalues is firing, testing this grid type: " + transitiongridtype);
		for (; i<thismove.Grid_Type_Moves.Length; i++) {
			if (transitiongridtype == thismove.Grid_Type_Moves[i].Gridtype) {
				if (thismove.Grid_Type_Moves.Length >= i) {
					thismovetype = thismove.Grid_Type_Moves [i].MoveType;
				}
				if (thismove.Grid_Type_Moves.Length >= i) {
					itransitioncode = thismove.Grid_Type_Moves [i].Animation;
				}
				break;
			}
		}
	}

	//proceed variable gets set in this function
	public bool continuevalue (gridcellscript currentgrid, gridcellscript nextgrid) {
		//starting values
		Gridtypes transitiongridtype = nextgrid.gridtype;
		combatmove thismove = combatscript.currentmove;
		Movetypes thismovetype = Movetypes.Run;

		//first we check if we are stopped by a barrier clause
		if (transitiongridtype == Gridtypes.Door || transitiongridtype == Gridtypes.IronDoor || transitiongridtype == Gridtypes.StoneDoor || transitiongridtype == Gridtypes.Barrier || transitiongridtype == Gridtypes.IronBarrier || transitiongridtype == Gridtypes.StoneBarrier) {
			return false;
		}

		//now we can look to see if we need to overwrite them
		for (int i = 0; i < thismove.Grid_Type_Moves.Length; i++) {
			if (transitiongridtype == thismove.Grid_Type_Moves [i].Gridtype)
				if (thismove.Grid_Type_Moves.Length >= i) {
					thismovetype = thismove.Grid_Type_Moves [i].MoveType;
				}
		}

		if (thismovetype == Movetypes.Null) {
			return false;
		}

		//if we didn't hit a barrier clause or a cost overwrite, we can continue on as true!

		return true;
	}

	//get the altitude as defined by mangemoves settings, and overwrite if we're in a different elevation
	public Gridtypes altitudecheck (float ffirstgridheight, float fnextgridheight, Gridtypes nextgridtype) {
		// The result is positive when the next cell is lower. For example, with heights 3 and 1
		// and thresholds of 1, 2 and 3, the difference is 2, which falls in [fheight2, fheight3)
		// and gives DropTwo. Anything between -fheight1 and fheight1 keeps the cell's own type.
		// The thresholds are assumed to rise in order.
		float fcheckheight = (ffirstgridheight + 1000) - (fnextgridheight + 1000);

		if (fcheckheight >= (fheight1) && fcheckheight < (fheight2))
			nextgridtype = Gridtypes.Dropone;
		if (fcheckheight  >= (fheight2) && fcheckheight < (fheight3))
			nextgridtype = Gridtypes.DropTwo;
		if (fcheckheight >= (fheight3))
			nextgridtype = Gridtypes.DropThree;
		if (fcheckheight <= (-fheight1) && fcheckheight > (-fheight2))
			nextgridtype = Gridtypes.RiseOne;
		if (fcheckheight <= (-fheight2) && fcheckheight > (-fheight3))
			nextgridtype = Gridtypes.RiseTwo;
		if (fcheckheight <= (-fheight3))
			nextgridtype = Gridtypes.RiseThree;
		return nextgridtype;
	}

	public void opengatego () {
		//let's open the gridcell opendoor on this tile
		gridcellscript opendoortile = movingchar.tmovepath [movingchar.ipathpoint].GetComponent<gridcellscript> ();

		print ("Opening a gate on this cell: " + opendoortile);

		//open with direct reference of the grid
		combatscript.checktileeffects(movingchar, opendoortile);

		opendoor thisdoor = opendoortile.transform.transform.GetComponent<opendoor> ();

		print ("opengatego caling gatego with this doorscript: " + thisdoor + " and this character: " + movingchar);

		thisdoor.gatego (movingchar.transform);
	}

	public void blastgateopen (gridcellscript targetgrid, Transform tblastorigin) {

		opendoor targetdoor = targetgrid.transform.transform.GetComponent<opendoor> ();

		targetdoor.gatego (tblastorigin);
	}

	public void springtrapgo () {

		//let's open the gridcell opendoor on this tile
		gridcellscript trapdoortile = movingchar.specialrungrid;

		Trapfire targettrap = trapdoortile.transform.transform.GetComponent<Trapfire> ();

		print ("FIRING SPRINGTRAPGO ON THIS TILE: " + trapdoortile);

		combatzonescript thiszone = trapdoortile.hexzone;

		// With bblockfromspring set, the second argument passed to trapgo is false instead of
		// true.
		if (targettrap.bblockfromspring) {
			targettrap.trapgo (false, false);
		} else {
			targettrap.trapgo (false, true);	
		}

		//clear the grid since we knocked it out
		movingchar.specialrungrid = null;
	}

	public void jamtrapgo () {

		//let's open the gridcell opendoor on this tile
		gridcellscript trapdoortile = movingchar.tmovepath [movingchar.ipathpoint + 1].GetComponent<gridcellscript> ();

		Trapfire targettrap = trapdoortile.transform.transform.GetComponent<Trapfire> ();

		print ("FIRING TRAPJAM ON THIS TILE: " + trapdoortile);

		targettrap.trapgo (true, false);	

	}

	public void dodgetrapgo () {

		//let's open the gridcell opendoor on this tile
		gridcellscript trapdoortile = movingchar.tmovepath [movingchar.ipathpoint - 1].GetComponent<gridcellscript> ();

		Trapfire targettrap = trapdoortile.transform.transform.GetComponent<Trapfire> ();

		print ("FIRING TRAPDODGE ON THIS TILE: " + trapdoortile);

		combatzonescript thiszone = trapdoortile.hexzone;

		if (targettrap.bblockfromspring) {
			targettrap.trapgo (false, false);
		} else {
			targettrap.trapgo (false, true);	
		}
	}

	public Vector3 finddoorangle (gridcellscript thiscell, gridcellscript doorcell) {

		Vector3 vbasepos = thiscell.transform.position;
		// Both cells are raised by 1 so the cast runs above floor level toward the door.
		vbasepos.y++;
		Vector3 vtargetpos = doorcell.transform.position;
		vtargetpos.y++;

		return findbarrierangle (vbasepos, vtargetpos);
	}

	public Vector3 finddoortarget (gridcellscript thiscell, gridcellscript doorcell) {

		//sometimes doors have explicit target directions and door types
		opendoor doorscript = doorcell.gameObject.GetComponent<opendoor> ();

		// An explicit door target overrides the cast.
		if (doorscript.doortarget) {
			return doorscript.doortarget.position;	
		}
			
		Vector3 vbasepos = thiscell.transform.position;
		vbasepos.y++;
		Vector3 vtargetpos = doorcell.transform.position;
		vtargetpos.y++;

		//otherwise go with the default iso-trigonal of the actor use tile to the door tile.
		return findbarrier (vbasepos, vtargetpos);
	}

	//just need the down angle, so base position of a ladder and target position of the grid are irrelevant
	public Vector3 findladderdownangle (gridcellscript thiscell, gridcellscript nextcell, Collider laddercollider) {
		
		Vector3 vinterum = finddefaultinterum (thiscell, nextcell);

		//create barrier check positions that are two min for the animation checker
		Vector3 vbasecheck = vinterum;
		Vector3 vendcheck = vinterum;
		vbasecheck.y = thiscell.transform.position.y;
		vendcheck.y = nextcell.transform.position.y;

		Collider cobstruction;
		Vector3 vrotationpoint, varotationpoint;
		// The cells are passed in reverse, with nextcell as origin and check cell, so the normal
		// faces the ladder as seen from below.
		animationguide (false, nextcell, nextcell, thiscell, out vrotationpoint, out varotationpoint, out cobstruction);

		return varotationpoint;
	}

	//finding the point for the player to move to is reflected backwards since we don't move between nav grids, we move to the ladder.
	public Vector3 findladderdownpos (gridcellscript thiscell, gridcellscript nextcell, Vector3 vposition) {


		Vector3 vbaseposition = thiscell.transform.position;
		// The cast runs 1 below the lower of the cell height and the given position, from the next
		// cell back toward this one. The hit point is then lifted to vposition's height.
		vbaseposition.y = Mathf.Min(vbaseposition.y, vposition.y);
		vbaseposition.y--;

		Vector3 vendposition = nextcell.transform.position;
		vendposition.y = vbaseposition.y;

		Vector3 vclimbspotbase = findbarrier (vendposition, vbaseposition);
		vclimbspotbase.y = vposition.y;
			
		return vclimbspotbase;
	}

	//this position needs to be the exact ladderposition because we are moving between ladders
	public Vector3 findladderup (gridcellscript thiscell, gridcellscript nextcell, Collider laddercollider) {

		//must be very carefult to pass onto the barrier check the bottom of the ladder, not the top of it!

		print ("findladderup firing with this obstruction collider: " + laddercollider + " and this cell: " + thiscell + " and this nextcell: " + nextcell);
		Vector3 vbasecheck = thiscell.transform.position;
		// The cast height is taken from this cell plus 1 for both ends, so it hits the lower part
		// of the ladder and not the top.
		vbasecheck.y++;
		Vector3 vtargcheck = nextcell.transform.position;
		vtargcheck.y = vbasecheck.y;

		return findbarrier (vbasecheck, vtargcheck);
	}

}
