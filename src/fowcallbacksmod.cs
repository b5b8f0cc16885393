using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fills the fog of war callbacks with a line of sight test that uses a per-tile blocking grid, and
/// toggles enemy status displays.
/// </summary>
[RequireComponent(typeof(FoWManager))]
public class fowcallbacksmod : MonoBehaviour {
    public FoWManager thismanager;//the field of view manager
	public bool[,] bblockslos;//mark wether the code should look for something blocking line of sight for the grid
	private GameObject[] blockers;//an array of object using the graph mod to verify whether they block line of sight
	private combatgridmain thiscombatgrid;
	private combatmaster combatscript;

	private bool bcheck=true;//mark whether to check for los again in the edit mode

	void Awake() {
		print ("fowcallsbacksmod awake");
		//set up components
		GameObject thegrid = GameObject.Find("Grid");
		if (thegrid) {
			thiscombatgrid = thegrid.GetComponent<combatgridmain>();
		}
		GameObject thecombatmaster = GameObject.Find("C1 Combat Master");
		if (thecombatmaster) {
			combatscript = thecombatmaster.GetComponent<combatmaster>();
		}
        // Startup runs before the blockers are gathered and the coroutine starts, so the fog
        // callbacks are hooked as early as possible.
        Startup();
		// Blockers must be found before the coroutine starts, because the coroutine can run
		// populateblocklos at once if the fog tiles already exist.
		blockers = GameObject.FindGameObjectsWithTag("losblocker");
		StartCoroutine(waitforfowgrid());
    }

    public void Startup() {
        thismanager = GetComponent<FoWManager>();

        // Each delegate is assigned, not added, so whichever script runs Startup last owns the fog
        // callbacks.
        FoWCallbacks foWCallbacks = FindObjectOfType(typeof(FoWCallbacks)) as FoWCallbacks;
        if (foWCallbacks != null) {
            foWCallbacks.VisibilityTest = checklos;
            foWCallbacks.OnTileBecomesVisible = OnTileBecomesVisible;
            foWCallbacks.OnTileBecomesExplored = OnTileBecomesExplored;
            foWCallbacks.OnTileBecomesHidden = OnTileBecomesHidden;
            foWCallbacks.OnNonPlayerUnitBecomesVisible = (System.Action<GameObject>)OnEnemyVisible;
            foWCallbacks.OnNonPlayerUnitBecomesHidden = (System.Action<GameObject>)OnEnemyHidden;
            foWCallbacks.OnNonPlayerUnitBecomesExplored = (System.Action<GameObject>)OnEnemyExplored;
            foWCallbacks.OnAddGhost = AddGhost;
            foWCallbacks.OnRemoveGhost = RemoveGhost;
        }
    }

	//wait for the fog of war to populate itself
	private IEnumerator waitforfowgrid() {
		// The fog manager builds its tiles later, and the blocking grid is sized from its tile
		// counts, so this waits one frame at a time.
		while (thismanager._tiles == null) {
			yield return null;
			
			print ("waiting from los to get its shit together");
		}
		populateblocklos ();
	}

	//populate the blocklos array with bools marking grids as having something that blocks line of fire
	private void populateblocklos() {
		// A new bool array starts all false, so every tile is open until blocklos marks it.
		bblockslos = new bool [thismanager._numTilesX, thismanager._numTilesZ];
		for (int i=0; i<=bblockslos.GetUpperBound(0); i++) {
			for (int j=0; j<=bblockslos.GetUpperBound(1); j++) {
				if (!bblockslos[i,j]) {
					if (blocklos(i,j)) {
						bblockslos[i,j]=true;
					}
					else {
						bblockslos[i,j]=false;
					}
				}
			}
		}   
	}

	//use the colliders of the los blockers to determine wether this coordinate blocks los
	private bool blocklos(int xloc, int zloc) {
		// Tile to world position, for example tile 3 with 2 units per side and WorldMin.x of -10
		// gives -4.
		float wpointx = xloc * thismanager.WorldUnitsPerTileSide + thismanager.WorldMin.x;
		float wpointz = zloc * thismanager.WorldUnitsPerTileSide + thismanager.WorldMin.z;
		Vector3 checkpoint = new Vector3(wpointx, 0, wpointz);
		for (int i=0; i<blockers.Length; i++) {
			// Testing at each blocker's own height keeps a collider that sits above or below
			// ground level from missing the point.
			checkpoint.y = blockers[i].transform.position.y;
			if (blockers[i].gameObject.GetComponent<Collider>()) {
				if (blockers[i].gameObject.GetComponent<Collider>().bounds.Contains(checkpoint)) {
					return true;
				}
			}
		}
		return false;
	}

	//use a grid to clear blocklos for this particular map where something is moving
	public void changeblocklos(Transform objecttoclear) {
		int xloc;
		int zloc;
		thismanager.GetTileCoordinatesFromWorldPosition(objecttoclear.position, out xloc, out zloc);
		// This scans a 15 by 15 tile window centred on the object, so xloc 20 covers tiles 13 to
		// 27.
		int xclear = xloc - 7;//7 being half grid size
		int zclear = zloc - 7;//7 being half grid size
		for (int i=0; i<15; i++) {
			for (int j=0; j<15; j++) {
				if (xclear+i >= 0 && zclear+j >= 0 && xclear+i <= bblockslos.GetUpperBound(0) && zclear+j <= bblockslos.GetUpperBound(1) && bblockslos[xclear+i,zclear+j]) {
					float wpointx = (xclear+i) * thismanager.WorldUnitsPerTileSide + thismanager.WorldMin.x;
					float wpointz = (zclear+j) * thismanager.WorldUnitsPerTileSide + thismanager.WorldMin.z;
					Vector3 checkpoint = new Vector3(wpointx, objecttoclear.position.y, wpointz);
					// This only ever clears blocking tiles that fall inside the object's collider.
					// It never marks new ones.
					if (objecttoclear.gameObject.GetComponent<Collider>().bounds.Contains(checkpoint)) {
						bblockslos[xclear+i,zclear+j]=false;

					}
				}

			}
		}
	}


//check to see whether these two combat grids are in visual range to each other
	public bool checkvisfromgrids(gridcellscript viewgrid, gridcellscript targetgrid, bool bcheckvisbility) {
		// A target on a fog tile that is not visible fails at once, before the grid cell line
		// check.
		if (bcheckvisbility) {//check visibility from fog of war first
			FoWTile targetTile = thismanager.GetTileFromWorldPosition(targetgrid.transform.position);
			if (!targetTile.IsVisible) {
				return false;
			}
		}
		return thiscombatgrid.losfromgridcells (viewgrid, targetgrid);//then check line of sight afterward

	}

	//check line of sight between two tracks
	public bool checklos(int fromTileX, int fromTileZ, int toTileX, int toTileZ) {
		if(bblockslos[toTileX,toTileZ]) {
		}
		// Chebyshev steps plus one, so from (0,0) to (3,1) gives 4 samples after the start.
		int dist = diagdistance(fromTileX, fromTileZ, toTileX, toTileZ) + 1;// +1 to include target tile
		bool bblocked = false;
		for (int i = 0; i <= dist; i++) {
			float lerpAmount = 0;
			if (i != 0) lerpAmount = (float)i / dist;
			// The cast to int truncates, so samples snap toward lower tile indices.
			int x = (int)Mathf.Lerp(fromTileX, toTileX, lerpAmount);
			int z = (int)Mathf.Lerp(fromTileZ, toTileZ, lerpAmount);
			if (x>=bblockslos.GetLength(0)) {
				print (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>X ERROR: if value: " + x + " array length: " + bblockslos.GetLength(0) + " these beginning coords: " + fromTileX + " " + fromTileZ);
			}
			if (z>=bblockslos.GetLength(1)) {
				print (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>Y ERROR: if value: " + z + " is larger than array length: " + bblockslos.GetLength(1) + " these beginning coords: " + fromTileX + " " + fromTileZ);
			}
			// A line turns blocked only when an open tile follows a blocking one. A line that ends
			// inside blockers still counts as seen.
			if (bblockslos[x,z]) {
				bblocked=true;
			}
			else {
				if (bblocked) {
					return false;
				}
			}
		}
		return true;
	}

	//determine distance between these two tracks
	int diagdistance(int fromTileX, int fromTileZ, int toTileX, int toTileZ) {
		var xdist = fromTileX - toTileX;
		var zdist = fromTileZ - toTileZ;
		// Diagonal moves count as one step, so the distance is the larger of the two axis gaps.
		return System.Math.Max(System.Math.Abs(xdist), System.Math.Abs(zdist));
	}

	//manage visibility of overworld characters
	private static void OnEnemyExplored(GameObject theNonPlayer) {
		charactercombatsheet thischar = theNonPlayer.GetComponent<charactercombatsheet>();
		if (thischar) {
			thischar.activatehud(false);
		}
	}

	private static void OnEnemyHidden(GameObject theNonPlayer) {
		charactercombatsheet thischar = theNonPlayer.GetComponent<charactercombatsheet>();
		if (thischar) {
			thischar.activatehud(false);
		}
	}

	private static void OnEnemyVisible(GameObject theNonPlayer) {
		charactercombatsheet thischar = theNonPlayer.GetComponent<charactercombatsheet>();
		if (thischar) {
			thischar.activatehud(true);
		}
	}

	/// <summary>
	/// These callbacks stay empty but are still assigned, which replaces any handler the fog
	/// callbacks held before.
	/// </summary>
	private void OnTileBecomesHidden(int tileX, int tileZ) {
		
	}
	
	private void OnTileBecomesExplored(int tileX, int tileZ) {
		
	}

	private void OnTileBecomesVisible(int tileX, int tileZ) {
		
	}
	
	/// <summary>
	/// Returning null means the fog system gets no ghost object for a unit that has gone out of
	/// sight.
	/// </summary>
	private GameObject AddGhost(GameObject theNonPlayer) {
		return null;
	}

	private void RemoveGhost(GameObject theNonPlayer, GameObject theGhost) {
		
	}
}
