/*
 * Fills the combat control panel's labels with details about the selected player character, the
 * selected non-player character, their banes or a hovered action button. The mouse-over handlers
 * pick one of these detail methods when the pointer enters, and restore the character's general
 * details when it leaves. Character data comes from charactercombatsheet components on the static
 * walkmaster selections. The combatmaster on the same GameObject supplies the powers on the
 * buttons and the bane icon refresh.
 */
using UnityEngine;

public class managecombatgui : MonoBehaviour {

	// Definition of variables for this script

	//reference other combat elements
	private combatmaster combatscript;

	//declare all the GUI game objects we need
	public UILabel pcname;
	public UILabel pcbox1;
	public UILabel pcbox2;
	public UILabel npcname;
	public UILabel npcdesc;
	public UILabel npcattack1;
	public UITexture pcportrait;
	public UITexture npcportrait;
	public UISprite pclayout;
	public UISprite npclayout;

	// end definition of variables

	private void Awake () {

	}

	private void Start () {

		// combatscript is looked up in Start rather than Awake, so npcguidetails and
		// pcpowerdetails rely on Start having run before they are first called.
		combatscript = GetComponent<combatmaster> () ;

	}

	// Update is called once per frame
	void Update () {

	}

	//mouseover displays in control panel
	public void powerbuttonmouseover (int ibutton, Buttontypes buttontype, bool bisover) {

		// When the pointer leaves a button, the panel goes back to the selected PC's general
		// stats, which overwrites the power text.
		if (bisover) pcpowerdetails(ibutton, buttontype);
		else pcguidetails (walkmaster.oselectedpc.GetComponent<charactercombatsheet>());
	}

	public void banemousover (banedata thisbane, bool bisover, bool bispc) {
		if (bisover) {
			// bispc decides both which panel's labels are written and which selection is read:
			// walkmaster.oselectedpc or walkmaster.oselectednpc.
			if (bispc) pcbanedetails (thisbane, walkmaster.oselectedpc.GetComponent<charactercombatsheet>());
			else npcbanedetails (thisbane, walkmaster.oselectednpc.GetComponent<charactercombatsheet>());
		} else { //mouse out
			if (bispc) pcguidetails (walkmaster.oselectedpc.GetComponent<charactercombatsheet>());
			else npcguidetails (walkmaster.oselectednpc.GetComponent<charactercombatsheet>());
		}
	}

	public void pcguidetails (charactercombatsheet currentpc) {

		basecharacterinfo thiscast = currentpc.characterscript;

		checkcharlayout(pclayout);

		pcportrait.mainTexture = thiscast.txpcportrait;
		pcname.text = thiscast.sname;
		pcbox1.text = thiscast.scbasedescript;

		//stop smallattacks in melee if a character is nearby and has child or large threat(armour covering threat)
		if (walkmaster.oselectedobject == walkmaster.oactivemover && combatmaster.ballattacksblocked) pcbox1.text = "[b]This Ranged attack is blocked by melee threat from a nearby combatant![/b]\n You'll have to use a booster that can dodge threat if you want to attack from here with a ranged attack.";

		pcbox2.text = "Hit Points: " + currentpc.ihitpoints + " Level " + currentpc.ilevel
			+"\n Defence: \n Melee Defence: "+currentpc.imeleedefence + "\n Ranged Defence: " + currentpc.irangeddefence
			+" Accuracy: " +  currentpc.iaccuracy + "\n Stealth/Challenge: " + currentpc.iaggro;

		// This check runs last, so for any PC that is not the active mover it replaces both the
		// plain description and the blocked-attack message set above.
		if (walkmaster.oselectedobject != walkmaster.oactivemover) pcbox1.text = "[b]Not their turn![/b] \n" + thiscast.scbasedescript;
	}

	public void npcguidetails (charactercombatsheet currentnpc) {

		basecharacterinfo thiscast = currentnpc.characterscript;

		checkcharlayout(npclayout);

		npcportrait.mainTexture=thiscast.txpcportrait;
		npcname.text = thiscast.sname;
		npcdesc.text = thiscast.scbasedescript;
		npcattack1.text = "Hit Points: " + currentnpc.ihitpoints + " Level " + currentnpc.ilevel
			+" \n Melee Defence: " + currentnpc.imeleedefence + " Ranged Defence: " + currentnpc.irangeddefence
			+" \n Accuracy: " + currentnpc.iaccuracy;

		// Showing NPC details also asks combatmaster to redraw that NPC's bane icons.
		combatscript.refreshcharacterbanes (currentnpc.gameObject);

	}

	//make sure the layout sprites are on
	public void checkcharlayout (UISprite layouttocheck) {
		if (!layouttocheck.enabled) layouttocheck.enabled = true;
	}

	public void pcbanedetails (banedata thisbane, charactercombatsheet thispc) {

		string stimeleft = string.Empty;
		int i=0;
		// The counter advances together with the foreach, so ibanedurations is read at the same
		// slot as the matching banelist entry. For example, a match at slot 2 with
		// ibanedurations[2] = 3 gives "Name 3 rounds left". If the bane is listed twice, the last
		// match wins. If it is absent, only the name is shown.
		foreach (banedata thispcbane in thispc.banelist) {
			if (thispcbane == thisbane) stimeleft = " " + thispc.ibanedurations[i] + " rounds left";
			i++;
		}
		pcbox1.text = thisbane.sbanename + stimeleft;
		pcbox2.text = thisbane.sbanedescription;
	}

	public void npcbanedetails (banedata thisbane, charactercombatsheet thisnpc) {

		string stimeleft = string.Empty;
		int i = 0;
		foreach (banedata thisnpcbane in thisnpc.banelist) {
			if (thisnpcbane == thisbane) stimeleft = " " + thisnpc.ibanedurations[i] + " rounds left";
			i++;
		}
		npcdesc.text = thisbane.sbanename + stimeleft;
		npcattack1.text = thisbane.sbanedescription;
	}
		
	public void pcpowerdetails (int ibutton, Buttontypes buttontype) {

		Combatphase thisphase = combatmaster.cphase; 

		combatpower thispower = null;

		// In the movement phases only Power buttons map to a power, read from attacksonbuttons.
		// Other buttons fall through to the fixed help text below.
		if ( thisphase == Combatphase.ChooseMovement || thisphase == Combatphase.MoveAfterAttack ) {
			if (buttontype == Buttontypes.Power ) {
				if ( buttontype == Buttontypes.Power ) {
					thispower = combatscript.attacksonbuttons[ibutton];
				}
			}
		}

		if ( thisphase == Combatphase.ChooseAttack ) {
			if (buttontype == Buttontypes.Power ) {
				thispower = combatscript.attacksonbuttons[ibutton];
			}
			// Booster buttons resolve to a power only in ChooseAttack.
			if (buttontype == Buttontypes.Booster ) {
				thispower = combatscript.boostersonbuttons [ibutton];
			}
		}

		if (thispower != null) {
			pcbox1.text = thispower.sname + "\n " + thispower.sshortdesc;
			pcbox2.text = thispower.sflavquote;
		} else {
			// This fixed help text is used whenever no power was resolved. A button type not
			// listed here leaves both labels unchanged.
			if (buttontype == Buttontypes.AttackFirst) {
				pcbox1.text = "Attack Before Moving";
				pcbox2.text = "Melee characters can make their attact action before their move action if they choose to.";
			}
			if (buttontype == Buttontypes.Phaseover) {
				pcbox1.text = "End this action";
				pcbox2.text = "This will end your current action, and possibly your turn.";
			}
			if (buttontype == Buttontypes.MoveFirst) {
				pcbox1.text = "Move before Attacking";
				pcbox2.text = "Melee characters can make their attact action before their move action, or vice versa.";
			}
			if (buttontype == Buttontypes.MoveInstead) {
				pcbox1.text = "Extra Move";
				pcbox2.text = "Forgo your attack to take an extra move action.";
			}
		}
	}
}
