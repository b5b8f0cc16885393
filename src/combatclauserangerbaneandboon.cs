/*
 * Applies a bane that is swapped for a stronger version depending on the sign of the attacker's
 * iaggro, and gives the attacker a boon when the target already carries either version. fireclause
 * scans the target's banelist, picks the bane, falls back to the attacker as recipient when there
 * is no target, then previews in ChooseAttack or applies in Attackgo, Any or Zone;
 * inflictedbanesinfo builds matching three-line tooltip text.
 */
using UnityEngine;

// INHERITED FROM		combatclauseaddbane
// DERIVED FROM			N/A
// DESCRIPTION :
// Inflict a bane, boosted depending on the attacker's stealth, and grant the attacker a boon if the target already has that bane

[CreateAssetMenu(fileName = "RangerHunt", menuName = "OnePath/Clauses/Banes/RangerHunt",order=6)]
public class combatclauserangerbaneandboon : combatclauseaddbane
{
   
	// ============================ VARIABLES =============================

	public banedata boostedbanetoinflict;
	public banedata huntingboon; 
	public bool bboostfromstealth = true;	// true: boost when stealth is above 0, false: boost when stealth is below 0
	// ============================ PUBLIC FUNCTIONS =============================
	public override void fireclause(charactercombatsheet target, charactercombatsheet attacker, Combatphase currentphase,
		ClauseTypes type)
	{
		Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>RANGER addbane fireclause is firing");
		
		bool btargethasbane = false;
		// Stops at the first match; with a null target the loop never runs, so btargethasbane
		// stays false and no boon is given.
		for (int i = 0; target != null && i < target.banelist.Length; i++)
		{
			if (target.banelist[i] == banetoinflict || target.banelist[i] == boostedbanetoinflict)
			{
				btargethasbane = true;
				break;
			}
		}
		
		// ========= boost if appropriate
		banedata thisbane = banetoinflict;
		// Example: iaggro 2 with bboostfromstealth true picks the boosted bane; iaggro 0 never
		// boosts in either mode.
		if (bboostfromstealth && attacker.iaggro > 0)
		{
			thisbane = boostedbanetoinflict;
		}
		if (!bboostfromstealth && attacker.iaggro < 0)
		{
			thisbane = boostedbanetoinflict;
		}
		
		charactercombatsheet thisclausetarget;
		// A null target makes the attacker receive the bane itself.
		if (target != null) thisclausetarget = target;
		else thisclausetarget = attacker;
		
		if (currentphase == Combatphase.ChooseAttack)
		{
			thisclausetarget.combatscript.previewbane(thisclausetarget, thisbane);
			if (btargethasbane)
			{
				attacker.combatscript.previewbane(attacker, huntingboon);
			}
		}
		
		if (currentphase == Combatphase.Attackgo || currentphase == Combatphase.Any)
		{
			thisclausetarget.copabane(thisbane, false);
			if (btargethasbane)
			{
				attacker.copabane(huntingboon, true);
			}
		}
		
		// The Zone phase applies only the bane, never the boon, even if the target already had it.
		if (currentphase == Combatphase.Zone)
		{
			thisclausetarget.copabane(thisbane, true);
		}
	}

	public override void inflictedbanesinfo(out string[] sinfo, out banedata[] thesebanes)
	{
		
		// Index 0 holds the base bane and its targets, 1 the boost rule, 2 the boon rule;
		// thesebanes uses the same order.
		sinfo = new string[3];
		thesebanes = new banedata[3];
		if(bisBoon)
		{
		sinfo[0] += "Grants ";
		}	else
		{
			sinfo[0] += "Inflicts ";
		}
		sinfo[0] += banetoinflict.sbanename + " \n";
		// One label is appended per BaneTargets entry, with no separator between labels.
		foreach (TargetTypes targ in BaneTargets)
		{
			if (targ == TargetTypes.Primarytarget)
			{
				sinfo[0] += "(primary target)";
			}
			if (targ == TargetTypes.NotPrimary)
			{
				sinfo[0] += "(secondary targets)";
			}

			if (targ == TargetTypes.FoesOnly)
			{
				sinfo[0] += "(foes only)";
			}

			if (targ == TargetTypes.AlliesOnly)
			{
				sinfo[0] += "(allies only)";
			}

			if (targ == TargetTypes.Onlyattacker)
			{
				sinfo[0] += "(target self)";
			}
		}
		sinfo[1] += "-Boosted to " + boostedbanetoinflict.sbanename + " if stealth is";
		if (bboostfromstealth)
		{
			sinfo[1] += " above 0";
		}
		else
		{
			sinfo[1] += " below 0";
		}
		sinfo[2] += "-Attacker gains " + huntingboon.sbanename + " if the target already has " + banetoinflict.sbanename +
		            " or " + boostedbanetoinflict.sbanename;
		
		
		thesebanes[0] = banetoinflict;
		thesebanes[1] = boostedbanetoinflict;
		thesebanes[2] = huntingboon;
	}
}
