using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Variant whose line test can be called from transforms, and which skips tiles near the viewer.
/// </summary>
[RequireComponent(typeof(FoWManager))]
public class fowcallbacksmodmod : MonoBehaviour
{
    public FoWManager thismanager;//the field of view manager
	public bool[,] bblockslos;//mark wether the code should look for something blocking line of sight for the grid

	/// <summary>
	/// Sample indices 0 to iignorerange are skipped, so with 1 the viewer's tile and the next one
	/// never block.
	/// </summary>
	public int iignorerange=1;//the size of the doughnut center to ignore while checking line of sight
	
	private int ilogcount;
	
	private GameObject[] blockers;//an array of object using the graph mod to verify whether they block line of sight
	
	private bool bcheck=true;//mark whether to check for los again in the edit mode
	void Awake() {
		Startup();
		StartCoroutine(waitforfowgrid());
		blockers = GameObject.FindGameObjectsWithTag("losblocker");
    }
    public void Startup() {
        thismanager = GetComponent<FoWManager>();

        FoWCallbacks foWCallbacks = FindObjectOfType(typeof(FoWCallbacks)) as FoWCallbacks;
        if (foWCallbacks != null) {
            foWCallbacks.VisibilityTest = CheckTileLOS;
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

	//wait for the fog of war to do its thing
	private IEnumerator waitforfowgrid() {
		while (thismanager._tiles == null) {
			yield return null;
		}
		populateblocklos ();
	}
	//populate the blocklos array with bools marking grids as having something that blocks line of fire
	private void populateblocklos() {
		// The array starts all false, so every tile is open until blocklos marks it.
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
	//check for blockers to determine line of sight blockage
	private bool blocklos(int xloc, int zloc) {
		float wpointx = xloc * thismanager.WorldUnitsPerTileSide + thismanager.WorldMin.x;
		float wpointz = zloc * thismanager.WorldUnitsPerTileSide + thismanager.WorldMin.z;
		Vector3 checkpoint = new Vector3(wpointx, 0, wpointz);
		for (int i=0; i<blockers.Length; i++) {
			checkpoint.y = blockers[i].transform.position.y;
			if (blockers[i].gameObject.GetComponent<Collider>().bounds.Contains(checkpoint)) {
				return true;
			}
		}
		return false;
	}
	//select grids in a space and mark them as not blocking line of sight
	public void changeblocklos(gridcellscript gridtoclear) {
		int xloc;
		int zloc;
		thismanager.GetTileCoordinatesFromWorldPosition(gridtoclear.transform.position, out xloc, out zloc);
		int xclear = xloc - 7;//7 being half grid size
		int zclear = zloc - 7;//7 being half grid size
		for (int i=0; i<15; i++) {
			for (int j=0; j<15; j++) {
				if (xclear+i >= 0 && zclear+j >= 0 && xclear+i <= bblockslos.GetUpperBound(0) && zclear+j <= bblockslos.GetUpperBound(1) && bblockslos[xclear+i,zclear+j]) {
					float wpointx = (xclear+i) * thismanager.WorldUnitsPerTileSide + thismanager.WorldMin.x;
					float wpointz = (zclear+j) * thismanager.WorldUnitsPerTileSide + thismanager.WorldMin.z;
					Vector3 checkpoint = new Vector3(wpointx, gridtoclear.transform.position.y, wpointz);
					if (gridtoclear.gameObject.GetComponent<Collider>().bounds.Contains(checkpoint)) {
						bblockslos[xclear+i,zclear+j]=false;
						// A cell whose collider covers a cleared blocking tile is retagged "Grid".
						gridtoclear.tag = "Grid";
					}
				}
				
			}
		}
	}

	//use Transforms for something to check visibility if fog of wars visibility check is passed
	public bool checkvisfromtransforms(Transform tfrom, Transform tto, bool bcheckvisbility) {
		if (bcheckvisbility) {//check visibility from fog of war first
			FoWTile targetTile = thismanager.GetTileFromWorldPosition(tto.position);
			if (!targetTile.IsVisible) {
				return false;
			}
		}
		// Both transforms are turned into fog tile coordinates before the tile line test runs.
		int xloc;
		int zloc;
		thismanager.GetTileCoordinatesFromWorldPosition(tfrom.position, out xloc, out zloc);
		int xtoloc;
		int ztoloc;
		thismanager.GetTileCoordinatesFromWorldPosition(tto.position, out xtoloc, out ztoloc);
		return CheckTileLOS(xloc, zloc, xtoloc, ztoloc);
		
	}
	
	//check line of sight between target a and target b
	public bool CheckTileLOS(int fromTileX, int fromTileZ, int toTileX, int toTileZ) {
		float xdist = fromTileX - toTileX;
		float zdist = fromTileZ - toTileZ;
		// Chebyshev distance. Zero means both ends share one tile, and then a single sample is
		// taken.
		int dir = (int)System.Math.Max(System.Math.Abs(xdist), System.Math.Abs(zdist));
		int i = 0;
		// Row 0 holds the x tile and row 1 the z tile for each sample along the line.
		int[,] coordsarray = new int[2,dir+1];
		for (; i <= dir; i++) {
			float lerp;
			if (dir == 0) {
				lerp = 0;
			}
			
			else lerp = (float)i / dir;
			float xlerp = Mathf.Lerp(fromTileX, toTileX, lerp);
			float zlerp = Mathf.Lerp(fromTileZ, toTileZ, lerp);
			// Rounding, not truncation, so a sample at 2.5 lands on tile 3 rather than 2.
			coordsarray[0,i] = (int)System.Math.Round(xlerp);
			coordsarray[1,i] = (int)System.Math.Round(zlerp);
		}
		i = 0;
		bool bblocked = false;
		for (; i <= dir; i++) {
			if (i>iignorerange) {//once the current loop is outside the range allowed for targeting to occur start line of sight checks for line of fire
				if(bblockslos[coordsarray[0,i],coordsarray[1,i]]) {
					bblocked = true;
				}
				// Returns false only when an open tile follows a blocking one past the ignored
				// range.
				if (bblocked) {
					if (!bblockslos[coordsarray[0,i],coordsarray[1,i]]) {
						return false;
					}
				}
			}
		}
		return true;
	}

	//manage visibility of overworld characters
    private static void OnEnemyExplored(GameObject theNonPlayer) {
		// Explored and hidden enemies both lose their display. Only visible shows it.
		charactercombatsheet thischar = theNonPlayer.GetComponent<charactercombatsheet>();
		thischar.activatehud(false);
    }
    
    private static void OnEnemyHidden(GameObject theNonPlayer) {
		charactercombatsheet thischar = theNonPlayer.GetComponent<charactercombatsheet>();
		thischar.activatehud(false);
    }
    
    private static void OnEnemyVisible(GameObject theNonPlayer) {
		charactercombatsheet thischar = theNonPlayer.GetComponent<charactercombatsheet>();
		thischar.activatehud(true);
    }

    private void OnTileBecomesHidden(int tileX, int tileZ) {
        
    }
    
    private void OnTileBecomesExplored(int tileX, int tileZ) {
    	
    }

    private void OnTileBecomesVisible(int tileX, int tileZ) {
		
    }
    
    private GameObject AddGhost(GameObject theNonPlayer) {
        return null;
    }

    private void RemoveGhost(GameObject theNonPlayer, GameObject theGhost) {
    	
    }
}
