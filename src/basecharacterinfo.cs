/*
 * Holds one character's setup and wires it to that character's combat model and travel model. On
 * Awake a PC finds its list index, fills class and wargear boosters, and links both models back to
 * this component. The models need CombatClass, wargear1, wargear2, combatmodel and ttmodel to be
 * set in the inspector, and they need an object named U1 that carries walkmaster and modelmanager.
 */
using UnityEngine;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;
public class basecharacterinfo : MonoBehaviour {
	public Texture txpcportrait;
	[HideInInspector] private string sportraitname = string.Empty;
	public string scbasedescript;
	public string scombatdescript1;
	public string scombatdescript2;
	public string sname;
	public bool MainCharacter = false; 
	[HideInInspector]
	public charactercombatsheet combatcharacterscript;
	[HideInInspector]
	public charactercombatmovement combatmovescript;
	[HideInInspector]
	public TTPC ttpcscript;
	public int ilevel = 5;
	/// <summary>
	/// Booster slots: 0 and 1 hold the hand wargear boosters, 2 the armor booster, 3 the class
	/// booster.
	/// </summary>
	public combatpower[] boosters = new combatpower[5];

	public WeaponTypes[] WeaponType = new WeaponTypes[2];
	public WeaponStyles FightingStyle;

	public FoeTypes FoeType;
	public creaturetypes creaturetype;
	public GameObject combatmodel;
		public GameObject ttmodel;
	public Transform startingposition;

	public int ibasebanecount;
	public banedata[] basebanelist = new banedata[5];
	public GameObject opcselectbutton;



	[HideInInspector]
	public int icharacterindex = 99;    //index# in a PC list for this character - -used for correlating a combatmodel and ttmodel

	public combatclass CombatClass;
	public combatstyle attackstyle;
	public movementstyle movestyle;

	public armor currentarmor;
	public wargear wargear1;
	public wargear wargear2;

	walkmaster walkscript;
	public modelmanager modelscript;

	void Awake()
	{
		// An empty sname falls back to the GameObject's name. This runs before newTTmodel, which
		// uses sname as the dialogue override name.
		if(sname == string.Empty)
		{
			sname = gameObject.name;
		}
		GameObject scripthome = GameObject.Find ("U1");
		walkscript = scripthome.GetComponent<walkmaster> ();
		modelscript = scripthome.GetComponent<modelmanager> ();

		if(gameObject.tag == "PC")
		{
			findcharacterindex ();
		// The right hand is applied before the left, so any later assignment to slot 0 or 1
		// replaces an earlier one.
		findcombobooster ();
		gainwargearbooster (wargear1, true);
		gainwargearbooster (wargear2, false);
		newcombatmodel ();
		newTTmodel ();
		}

	}
	void findcharacterindex(){
		//find the index number for this character's combat model in OVERALL LIST
		for (int i = 0; i < walkscript.ttravelpcs.Length; i++) {
			if (walkscript.ttravelpcs [i] == ttmodel.transform) {
				icharacterindex = i;
				break;
			}

		}
	}
	public void newcombatmodel()
	{
		// Each component on the combat model gets a back-reference to this info. GetComponent
		// returns null if a component is missing, so each one must be present.
		combatmovescript = combatmodel.GetComponent<charactercombatmovement> ();
		combatmovescript.characterscript = this;
		combatcharacterscript = combatmodel.GetComponent<charactercombatsheet> ();
		combatcharacterscript.characterscript = this; 
		combatcharacterscript.characternewmodel (this);
		combatcharacterscript.thischaractermesh = combatcharacterscript.GetComponent<SRPGMeshManager> ();
		clickoncharacter clicklookup = combatcharacterscript.GetComponent<clickoncharacter> ();
		clicklookup.characterscript = this;
	}
	public void newTTmodel()
	{
		ttpcscript = ttmodel.GetComponent<TTPC> ();
		ttpcscript.characterscript = this;
		ttpcscript.thischaractermesh = ttpcscript.GetComponent<SRPGMeshManager> ();
		clickoncharacter clicklookup = ttpcscript.GetComponent<clickoncharacter> ();
		clicklookup.characterscript = this;

		// Only the main character renames its dialogue speaker and becomes the actor of every
		// ConversationTrigger in the scene.
		if (MainCharacter) {
			ttpcscript.GetComponent<PcDialogue> ().overrideName = sname;
			ConversationTrigger[] conversationtriggers = FindObjectsOfType<ConversationTrigger> ();
			foreach (ConversationTrigger conversationtrigger in conversationtriggers) {
				conversationtrigger.actor = ttmodel.transform;
			}
		}
	}
	public void gainwargearbooster(wargear newboostergear, bool brighthand)
	{

		// With only a first booster, it goes to slot 0 for the right hand or slot 1 for the left
		// hand.
		if (newboostergear.firstbooster != null && brighthand) {
			boosters [0] = newboostergear.firstbooster;
		} else if (newboostergear.firstbooster != null && !brighthand){

			boosters [1] = newboostergear.firstbooster;

		}
		// A second booster fills both slots 0 and 1, whatever the hand. For example, left-hand
		// gear with boosters A and B sets slot 0 to A and slot 1 to B, which replaces what the
		// right-hand gear put in slot 0.
		if (newboostergear.secondbooster != null) {
			boosters [0] = newboostergear.firstbooster;
			boosters [1] = newboostergear.secondbooster;
		}
	}
	public void gainarmorbooster(combatbooster thisbooster)
	{
		boosters [2] = thisbooster;
	}
	public void losebooster(int iboostertolose)
	{
		// iboostertolose must be 0 to 4, the size of boosters.
		boosters [iboostertolose] = null;

	}
	public void findcombobooster()
	{	
		boosters [3] = CombatClass.classbooster;
	}
	public void newattackstyle(combatstyle thisstyle)
	{	
		attackstyle = thisstyle;
		FoeType = thisstyle.FoeType;
	}
	public void newmovestyle(movementstyle thistyle)
	{
		movestyle = thistyle;
	}
	public void newclass(combatclass newclass)

	{
		// Runs while CombatClass still holds the previous class.
		modelscript.setfightingstyle (this);

		CombatClass = newclass;
		scbasedescript = newclass.classdescriptionshort;
		txpcportrait = newclass.classtexture;
			// txpcportrait must not be null here, or reading .name fails before the Lua variable
			// is set.
			sportraitname = txpcportrait.name;
		
		// Gives the dialogue system a portrait path of "Class Icons/" followed by the class
		// sprite's name.
		DialogueLua.SetVariable ("PortraitName", "Class Icons/" + newclass.classsprite.name);
		// Refreshes slot 3 with the booster of the newly set class.
		findcombobooster ();
	}


}
