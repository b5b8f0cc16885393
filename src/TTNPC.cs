using UnityEngine;

/// <summary>
/// Bridges the game's combat systems to a non-player character: builds its combat model on wake and
/// plays its death when it loses a battle.
/// </summary>
public class TTNPC : MonoBehaviour {
	[HideInInspector]
	// Holds reference  
	public basecharacterinfo characterscript;		// called charactercombatscript in other scripts
	public bool bisdead;
	private modAgent npcanimscript;

	/// <summary>
	/// Needs basecharacterinfo and modAgent on the same object; newcombatmodel runs here, before
	/// any Start, so other scripts find the combat model ready.
	/// </summary>
	void Awake() {
		// in player character script the properties are stored in the inspectable model_info combat script
		// in the npc equivalent, the info is stored in a plain script that is attached to the npc object
		// and becomes operated on in the inspector by npcgenerator creations
		// as long as the script is stored in object "charactercombatscript" it will be referenced.
		// we find that script here to use its functions, like "newcombatmodel"
		characterscript = this.GetComponent<basecharacterinfo>();
		characterscript.newcombatmodel();
		npcanimscript = this.GetComponent<modAgent>();
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Only plays the death animation here; bisdead is not set by this method.
	/// </summary>
	public void npcpostcombat() {		// when battlesystem finds winner, this is function is called if loser is npc
		npcanimscript.dropdead();
	}
}
