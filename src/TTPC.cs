using UnityEngine;

/// <summary>
/// Player-side hooks: builds the combat model and switches the fog-of-war view radius between
/// standing and moving ranges.
/// </summary>
public class TTPC : MonoBehaviour
{
	// Holds reference  
	public basecharacterinfo characterscript;		// script containing user info
	// used for line of sight adjustment
	public int istandingsightrange;
	public int imovingsightrange;

// line of sight advantages are not implemented by this.  Probably don't want them.  However the ability to change this stat can be crucial for some metrics or abilities.
	private FoWPlayerUnit thisplayerlos;
	private fowcallbacksmod thisfow;
	public SRPGMeshManager thischaractermesh;
	
	void Awake() {
		// in player character script the properties are stored in the inspectable model_info combat script
		// in the npc equivalent, the info is stored in a plain script that is attached to the npc object
		// and becomes operated on in the inspector by npcgenerator creations
		// as long as the script is stored in object "charactercombatscript" it will be referenced.
		// we find that script here to use its functions, like "newcombatmodel"
		if (characterscript) {		// skipped if character is not loaded; this would be the case for loot NPCs with no ai
			characterscript.newcombatmodel();
		}

		// Only objects tagged "PC" get the sight, mesh and fog lookups; on others those references
		// stay empty, so the movement calls below must keep the same tag check.
		if (this.gameObject.tag == "PC") {
			thisplayerlos = this.GetComponent<FoWPlayerUnit>();		// used for line of sight adjustment
			// ViewRadiusInTiles is a byte, so the sight range should stay within 0–255; larger
			// values wrap, for example 300 becomes 44.
			thisplayerlos.ViewRadiusInTiles = (byte)istandingsightrange;

			thischaractermesh = this.GetComponent<SRPGMeshManager>();	// for api use

			// Looked up by scene object name; if "FogOfWar" is absent, thisfow stays null.
			GameObject losobject = GameObject.Find ("FogOfWar");
			if (losobject) {
				thisfow = losobject.GetComponent<fowcallbacksmod>();
			}
		}
	}
	/// <summary>
	/// The Dialogue System tells the participants that their conversation ended: exploration comes back.
	/// </summary>
	void OnConversationEnd (Transform actor) {
		GameObject.Find ("U1").GetComponent<walkmaster> ().endconversation ();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
// handles player public functions
	
	public void movementloson (bool bisleading) {		// used to manage player positioning in combat
		if (this.gameObject.tag == "PC") {		// not required on npcs at this point
		// 1-2-16 placing condition to ensure that FOW grid is ready for use first; causes error at load
			if (thisfow && thisfow.bblockslos != null) {	// we give it one frame or event runs
				if (bisleading == false) {
					// A character that is not leading sees only one tile while moving.
					thisplayerlos.ViewRadiusInTiles = 1;
				} else {
					thisplayerlos.ViewRadiusInTiles = (byte)imovingsightrange;
				}
			}
		}
	}

	public void movementlosoff () {		// done to allow accurate placement for "ready to act" positioning
		if (this.gameObject.tag == "PC") {		// not required on npcs at this point
		// 1-2-16 placing condition to ensure that FOW grid is ready for use first; causes error at load
			if (thisfow && thisfow.bblockslos != null) {	// we give it one frame or event runs
				thisplayerlos.ViewRadiusInTiles = (byte)istandingsightrange;
				// Passing true forces the fog to recompute now, so the stationary radius shows
				// without waiting for movement.
				thisfow.thismanager.UpdateViewers(true);	// forces los update for stationary mode
			}
		}
	}
}
