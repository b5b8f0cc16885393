using UnityEngine;

public class managecombatbanes : managebanes {

	private combatmaster combatscript;

	//initiation
	private void Awake () {

		combatscript = gameObject.GetComponent<combatmaster>() ;
	}

	/// <summary>
	/// Before the new bane goes in, the bane held in slot 4 gets its RemoveBane clauses run, and
	/// with no acting character passed in. This happens while the target's list still holds that
	/// old bane, ahead of the base add.
	/// </summary>
	public override void addbane (characterbasesheet targetssheet, banedata banetoadd, bool bguiupdatebanes) {

		//remove bane clauses
		if (targetssheet.banelist[4] != null) {
			int i = 0;
			combatbane oldbane = (combatbane) targetssheet.banelist[4];
			// Clause arrays can hold empty slots, so the loop stops at the first null entry.
			// Clauses after a gap never run.
			for (; i < oldbane.clauselist.Length && oldbane.clauselist[i] != null; i++) {
				oldbane.clauselist[i].checkclause(ClauseTypes.RemoveBane, targetssheet.GetComponent<charactercombatsheet>(), null, combatmaster.cphase);
			}
		}

		// The base add runs first so that the AddBane clauses below see the target with the new
		// bane already on it.
		base.addbane (targetssheet, banetoadd, bguiupdatebanes);
		print("combat version of addbane is firing! addiing: " + banetoadd.sbanename + " to: " + targetssheet.gameObject);

		//do the addbane combatclauses
		combatbane tmpbane = banetoadd as combatbane;
		int j = 0;
		for (; j < tmpbane.clauselist.Length && tmpbane.clauselist[j] != null; j++) {
			tmpbane.clauselist[j].checkclause(ClauseTypes.AddBane, targetssheet.GetComponent<charactercombatsheet>(), combatscript.currentcombatant, combatmaster.cphase);
		}

		// The bane icons are only redrawn when the caller asks for it. Removal below always
		// redraws.
		if (bguiupdatebanes) combatscript.refreshcharacterbanes(targetssheet.gameObject);
	}
		

	public override void removebane (characterbasesheet targetssheet, int iindextoremove, banedata baneremoved) {

		// The bane is taken out before its RemoveBane clauses run, so those clauses see the target
		// without it. A bane that was not there leaves the count, and nothing is undone.
		int ibanecount = targetssheet.ibanecount;
		base.removebane (targetssheet, iindextoremove, baneremoved);
		if (targetssheet.ibanecount == ibanecount) {return;}

		combatbane tmpbane = baneremoved as combatbane;
		charactercombatsheet targetcombatsheet = targetssheet.GetComponent<charactercombatsheet>();

		//do the removebane combatclauses
		for (int j = 0; j < tmpbane.clauselist.Length && tmpbane.clauselist[j] != null; j++) {
			tmpbane.clauselist[j].checkclause(ClauseTypes.RemoveBane, targetcombatsheet, combatscript.currentcombatant, combatmaster.cphase);
		}

		//update GUI
		combatscript.refreshcharacterbanes(targetssheet.gameObject);
	}
}
