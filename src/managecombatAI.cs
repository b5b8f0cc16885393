/*
 * Runs an NPC's combat turn: it lists its options, waits for grid checks to report them back,
 * scores them and acts through the combat master and the grid. AIchooseapproach picks either an
 * attack search (AIfindattacks) or a movement search (AIfindapproach), and AIfindfoe is a further
 * movement search. Each search resets a set of parallel option arrays and starts one grid
 * coroutine per combination, counted in iattacksetspassedin. The AIcollate methods append the
 * results and count them in iattacksetspassedout. Once the two counts meet, AIpickattack or
 * AIpickdoublemove shrinks the arrays to the filled length, keeps the best entry in the best
 * fields and hands it to AImovego, while AIattackgo spends the chosen attack.
 */
using UnityEngine;
using System.Collections;

public class managecombatAI : MonoBehaviour {

	/// <summary>
	/// Both are looked up in Start and read by every AI method below. The object needs a
	/// combatmaster, and the scene needs an object named Grid.
	/// </summary>
	combatmaster combatscript;
	combatgridmain gridscript;
	
	/// <summary>
	/// Parallel option arrays: entry k of each describes one option, and only the first
	/// itotalattackscount entries are filled. Each search resizes them back to 10000 because the
	/// pick methods shrink them to the filled length.
	/// </summary>
	combatattack [] allattacks = new combatattack[10000];
	gridcellscript [] alltargetcells= new gridcellscript[10000];
	combatmove [] allmoves = new combatmove[10000];
	gridcellscript [] alldestinations= new gridcellscript[10000];
	
	/// <summary>
	/// Second step, second destination and target distance of double-move options, filled only by
	/// AIcollatemove and AIcollatemoves.
	/// </summary>
	combatmove [] allsecondmoves = new combatmove[10000];
	gridcellscript [] allseconddestinations= new gridcellscript[10000];
	int [] alltargetdistances = new int[10000];
	
	/// <summary>
	/// itotalattackscount is the next free slot in the option arrays. The passed-in count rises for
	/// each grid check started, and the passed-out count for each result set reported through an
	/// AIcollate method. Each search waits until the two are equal.
	/// </summary>
	int itotalattackscount = 0;
	int iattacksetspassedin = 0;
	int iattacksetspassedout = 0;
	
	/// <summary>
	/// The chosen option, written by the pick methods and read by AImovego and AIattackgo.
	/// </summary>
	combatattack bestattack;
	gridcellscript besttargetcell;
	combatmove bestmove;
	gridcellscript bestdestination;
	
	combatmove bestsecondmove;
	gridcellscript bestseconddestination;
	/// <summary>
	/// 99 is a worst-case starting distance, so any option reporting less can win the last
	/// tie-break in AIpickdoublemove.
	/// </summary>
	int besttargetdistance = 99;
	
	[HideInInspector]
	public AiActionTypes thisaiaction = AiActionTypes.MoveMove;
	
	bool bfinalpass = false;
	// Use this for initialization
	void Start () {
	// gridscript stays null when no object named Grid exists, and every search and pick method
	// below reads it.
	combatscript = GetComponent<combatmaster> ();
	
	GameObject gridobject = GameObject.Find ("Grid");
     if (gridobject)
     {
	 gridscript = gridobject.GetComponent<combatgridmain> ();
	 }

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	//used to decide between approaching and attacking
	public void AIchooseapproach ()
	{
		// The NPC flees only when it has an AIcombattactics component and its hit points are at or
		// below that component's iescapehp, for example 12 hp against an iescapehp of 15.
		bool bisfleeing = false;
		AIcombattactics thischarstactics = combatscript.currentcombatant.GetComponent<AIcombattactics> ();
		if (thischarstactics != null && combatscript.currentcombatant.ihitpoints <= thischarstactics.iescapehp)
		{
			bisfleeing = true;
		}
		
		print ("NPC AI choose approach firing, find foes: " + gridscript.AIfindfoes() + " bisfleeing: " + bisfleeing);
		// Attacks are searched only when the grid reports foes and the NPC is not fleeing.
		// Otherwise the approach search runs, and it heads for the escape point when fleeing.
		if (gridscript.AIfindfoes() && !bisfleeing)
		{
			StartCoroutine (AIfindattacks());
		}
		else
		{
			StartCoroutine (AIfindapproach(bisfleeing));
		}
	}
	
	//npc decides whether to attack after taking an initial step
	//passes hits to AIcheckattackcombo to find possible attacks
	public IEnumerator AIfindattacks()
	{
		// Lists every attack × move × living player combination, starts one AIcheckattackcombo
		// coroutine for each, and scores only after all have reported. Example: 2 attacks, 3 moves
		// and 2 living players start 12 checks.
		print ("AIFINDATTACKS BEGINS");

		thisaiaction = AiActionTypes.MoveAttack;
		// Counters and arrays are reset because AIpickattack shrank the arrays to the last option
		// count. Without the resize, the AIcollateattacks writes would run past that length.
		itotalattackscount = 0;
		iattacksetspassedin = 0;
		iattacksetspassedout = 0;
		System.Array.Resize <combatattack> (ref allattacks, 10000);
		System.Array.Resize <gridcellscript> (ref alltargetcells, 10000);
		System.Array.Resize <combatmove> (ref allmoves, 10000);
		System.Array.Resize <gridcellscript> (ref alldestinations, 10000);
		
		combatattack [] someattacks = new combatattack[10000];
		gridcellscript [] sometargetcells= new gridcellscript[10000];
		combatmove [] somemoves = new combatmove[10000];
		gridcellscript [] somedestinations= new gridcellscript[10000];
		int iThinkingInt = 0;
		int iThinkingTwo = 0;
		int iThinkingThree = 0;
		
		charactercombatmovement thisattackersmoves = combatscript.currentcombatant.GetComponent<charactercombatmovement> ();
		// The booster in slot 0 is made current before any damage preview is taken while scoring.
		combatscript.currentbooster = combatscript.currentcombatant.boosters[0] as combatbooster;
		// Attack and move lists end at their first null entry. The loop counters live outside the
		// loops, so each inner counter is set back to 0 after its loop ends; without that, every
		// attack after the first would see no moves.
		for (; iThinkingInt < combatscript.currentcombatant.attacks.Length && combatscript.currentcombatant.attacks[iThinkingInt] != null; iThinkingInt ++) 
		{
			// One frame is yielded per attack, which spreads the listing over several frames.
			yield return null;
			combatattack thisattack = combatscript.currentcombatant.attacks[iThinkingInt] as combatattack;
			print ("CHECKING AI FOR THIS COMBATANT: " + combatscript.currentcombatant + " ON THIS ATTACK: " + thisattack);		
			for (; iThinkingTwo < combatscript.currentcombatant.moves.Length && combatscript.currentcombatant.moves[iThinkingTwo] != null; iThinkingTwo ++)
			{
				combatmove thismove = combatscript.currentcombatant.moves[iThinkingTwo] as combatmove;
					
				for (; iThinkingThree < combatscript.walkscript.ocombatpcs.Length; iThinkingThree ++)
				{
				if (!combatscript.walkscript.ocombatpcs[iThinkingThree].GetComponent<charactercombatsheet> ().bisdead)
					{
						charactercombatmovement targetsmoves = combatscript.walkscript.ocombatpcs[iThinkingThree].GetComponent<charactercombatmovement> ();
						iattacksetspassedin ++;
						// currentmove and currentattack on the combat master hold this pair at the
						// moment its check is started.
						combatscript.currentmove = thismove;
						combatscript.currentattack = thisattack;
						StartCoroutine (gridscript.AIcheckattackcombo(thisattackersmoves.homegrid, targetsmoves.homegrid, thisattack, thismove));
					}
				
				}
				iThinkingThree = 0;									
			}
			iThinkingTwo = 0;
		}
		
	
	// Waits until every started check has reported back. If a started check never reaches a
	// collate method, this coroutine keeps waiting.
	while (iattacksetspassedin > iattacksetspassedout)
	{
		yield return null;
	}
	
	StartCoroutine (AIpickattack(false));

	
	}
	
	//NPC attack options assessed after AIcheckattackcombo
	public IEnumerator AIcollateattacks (gridcellscript [] newtargetcells, gridcellscript [] newattackercells, combatattack currentattack, combatmove currentmove)
	{
		
		// Appends one option per attacker cell and pairs newattackercells[i] with
		// newtargetcells[i], so both arrays are expected to have the same length. The printed
		// warnings only log; the writes still happen.
		print ("FIRING AICOLLATEATTACK, NUMBERS OF POSSIBLE " + currentattack + " ATTACKS: " + newtargetcells.Length);
		yield return null;
		for (int i = 0; i < newattackercells.Length; i ++)
		{
			if (itotalattackscount >= allattacks.Length)
			{
				print ("allattacks overflow error incoming- NEW POSSIBLE ATTACK: " + currentattack + " AT THIS INDEX: " + i + " totalcount: " + itotalattackscount + " allattacks array size: " + allattacks.Length);
			}
			
			if (i >= newtargetcells.Length)
			{
				print ("newtargets overflow error incoming-  newtargetcells length: " + newtargetcells.Length + " index value: " + i);
			}
			allattacks[itotalattackscount] = currentattack;
			allmoves[itotalattackscount] = currentmove;
			alltargetcells [itotalattackscount] = newtargetcells[i];
			alldestinations[itotalattackscount] = newattackercells[i];
			itotalattackscount ++;
			
		}
		// Counted once per call even when no cells were passed, so an empty result still lets the
		// wait in AIfindattacks end.
		iattacksetspassedout ++;
		print ("AICOLLATEATTACK COMPLETE, NUMBER OF ATTACK GROUPS PASSED OUT: " + iattacksetspassedout + " TOTAL ATTACKS COUNTED: " + itotalattackscount);
	}
	
	//AIpickattack weighs every collected attack option against the targets in its scope
	//and moves the NPC in for the best one
	IEnumerator AIpickattack (bool bsecondpass)
	{
		print ("ATTACKS FOUND, AIPICKATTACKS BEGINS");
		// Shrinking to itotalattackscount makes Length equal the number of filled options, which
		// the scoring loop relies on. For example, 37 collected options give arrays of 37.
		System.Array.Resize <combatattack> (ref allattacks, itotalattackscount);
		System.Array.Resize <gridcellscript> (ref alltargetcells, itotalattackscount);
		System.Array.Resize <combatmove> (ref allmoves, itotalattackscount);
		System.Array.Resize <gridcellscript> (ref alldestinations, itotalattackscount);
		print ("AIPICKATTACK FIRING, ALLATTACKS LENGTH: " + allattacks.Length);
	
	
		// The best fields and zero baselines are reset on each pass, so a second pass does not
		// compare against the first.
		bestattack = null;
		besttargetcell = null;
		bestmove = null;
		bestdestination = null;
	 
		int ibestkill = 0;
		int ibestbanes = 0;
		int ibestdmg = 0;
		int ibestaggro = 0;
		yield return null;

		AIcombattactics thisattackerstactics = combatscript.currentcombatant.GetComponent<AIcombattactics> ();

		// Scoring is lexicographic against the current best. Lower total target aggro wins first,
		// then more kills, then higher net damage, then more banes applied. The first option that
		// beats the zero baselines is taken; aggro only counts against an option already taken.
		for (int i = 0; i < allattacks.Length; i ++)
		{
			//while the tactic's opening attack or move is unused, ignore every other option:
			if (!bsecondpass && thisattackerstactics != null)
			{
				if (thisattackerstactics.openingattack && !thisattackerstactics.bopeningattackused && thisattackerstactics.openingattack != allattacks[i])
				{
					continue;
				}
				
				
				if (thisattackerstactics.openingmove && !thisattackerstactics.bopeningmoveused && thisattackerstactics.openingmove != allmoves[i])
				{
					continue;
				}
			}
			
			
			combatattack thiscombo = allattacks[i];
			combatscript.currentattack = thiscombo;
			gridcellscript thistargetcell = alltargetcells[i];
			// The targets in scope come from the grid for this target cell, destination and
			// attack.
			charactercombatmovement [] targetlist = gridscript.aiscopetargets (thistargetcell, alldestinations[i], thiscombo);
			charactercombatsheet attackerssheet = null;
			
			print ("ATTACK BEING PONDERED: " + allattacks[i] + " OF THIS ARRAY LENGTH: " + allattacks.Length + " TARGETS?: " + targetlist + " " + targetlist.Length);
			int iThisKill = 0;
			int iThisLike = 0;
			int iThisHate = 0;
			int iThisResult = 0;
			int iThisAggro =0;
			
			int iThinkingInt = 0;
		
			if (targetlist != null && targetlist.Length > 0 && targetlist[iThinkingInt] != null)
			{
				// attackerssheet is the sheet of the first target in scope, not of the current
				// combatant. It is passed in that position to checkdmgsyntax and AIcheckclause.
				attackerssheet = targetlist[iThinkingInt].GetComponent<charactercombatsheet> ();
			}
			//go through all targets in the scope of this attack:
			bool boptionisbetter = false;
			bool boptionisworse = false;
			
			//check the target spot	
			if (alldestinations[i].gridtype == Gridtypes.Threatened || alldestinations[i].gridtype == Gridtypes.ActorThreatened)
			{
				// An attack that cannot be used in melee, made from a threatened destination,
				// marks the option worse before any target is read. It then skips the target loop
				// and cannot become best, since every later test needs it not to be worse.
				if (thiscombo.buseinmelee == false)
				{
					boptionisworse = true;
				}
			}
			
			for (; targetlist != null && iThinkingInt < targetlist.Length && !boptionisworse; iThinkingInt ++)
			{
					charactercombatsheet ocharactersheet = targetlist [iThinkingInt].GetComponent<charactercombatsheet> ();
					int previewdmg = 0;
					int previewhp = ocharactersheet.ihitpoints;
					
					
					// A target is previewed with the primary scheme when every PrimaryDmgTargets
					// entry passes checkdmgsyntax, and an empty list passes. Otherwise it is
					// previewed with the secondary scheme when every SecondaryDmgTargets entry
					// passes. If neither scheme passes, previewdmg stays 0 and previewhp is the
					// target's current hit points.
					bool bismatiprimesupt = true;
					//for support and attack values, use actual damage rather than percentages
					for (int pdt = 0; pdt < thiscombo.PrimaryDmgTargets.Length; pdt++)
					{
						if (combatscript.checkdmgsyntax (ocharactersheet, combatscript.currentcombatant, attackerssheet, thiscombo.PrimaryDmgTargets [pdt]) == false)
						{
							bismatiprimesupt = false;
						}
					}
					
					//do an accessable preview of the primary targetting scheme:
					if (bismatiprimesupt == true)
					{
						ocharactersheet.AIpreviewdmg (combatscript.currentcombatant.iaccuracy, true, combatscript.currentattack, combatscript.currentbooster, out previewdmg, out previewhp);
					}
					
					//check the secondary targeting scheme:
					bool bismatisecondsupt = true;
					for (int sdt = 0; sdt < thiscombo.SecondaryDmgTargets.Length && bismatiprimesupt == false; sdt++)
					{
						if (combatscript.checkdmgsyntax (ocharactersheet, combatscript.currentcombatant, attackerssheet, thiscombo.SecondaryDmgTargets [sdt]) == false)
						{
							bismatisecondsupt = false;
						}
					}
					
					//do an inaccessable preview of only the secondary targetting scheme:
					if (bismatiprimesupt == false && bismatisecondsupt == true)
					{
						ocharactersheet.AIpreviewdmg (combatscript.currentcombatant.iaccuracy, false, combatscript.currentattack, combatscript.currentbooster, out previewdmg, out previewhp);
					}
					
					//prejudice against friendly fire conditions!
					if (ocharactersheet.bispc != combatscript.currentcombatant.bispc)
					{
						// Only targets on the other side from the combatant add their aggro to the
						// option.
						iThisAggro += ocharactersheet.iaggro;
						
						if (previewhp <= 0) //prejudice in favor of an option's kill potential
						{ 
							iThisKill ++;
							// Adding the non-positive remaining hp strips overkill. For example,
							// 10 damage against 6 hp leaves previewhp at -4, so 6 is counted.
							previewdmg += previewhp; //to make it imperative to kill when a kill is apparently possible - 
						}
						
						iThisResult += previewdmg;
					}
					else
					{ 
						if (previewhp <= 0)//inversely prejudice against a friendly fire kill potential
						{
							iThisLike ++;
							previewdmg += previewhp;
						}
						
						// Damage to an ally counts half against the option, after the same
						// overkill trim. For example, 10 damage on an ally with 6 hp gives 6,
						// halved to 3, so the result drops by 3; integer division turns 7 into 3.
						previewdmg /= 2;

						iThisResult -= previewdmg;
				
						
					}
					
					// Each bane of the attack, up to the first null entry, that AIcheckclause
					// reports would be added to this target raises the bane score by one.
					for (int b = 0; b < thiscombo.banelist.Length && thiscombo.banelist[b] != null; b ++)
					{
						if (thiscombo.banelist[b].AIcheckclause (ClauseTypes.AddBane, ocharactersheet, combatscript.currentcombatant, attackerssheet, combatmaster.cphase, false))
						{
							iThisHate ++;
						}
					}
			}
			
			//this section is all about comparing options made in the innermost for loop	
			if (boptionisworse == false && bestattack != null && iThisAggro > ibestaggro)
			{
				boptionisworse = true;
			}
			
			if (boptionisworse == false && iThisAggro < ibestaggro)
			{
				boptionisbetter = true;
			}
			
			// The kill tests do not check boptionisbetter. An option already marked better on
			// aggro still swaps in, because only boptionisbetter decides the swap below.
			if (boptionisworse == false && iThisKill < ibestkill)
			{
				boptionisworse = true;
			}
			
			if (boptionisworse == false && iThisKill > ibestkill)
			{
				boptionisbetter = true;
			}
			
			// Damage and bane counts only break ties left by aggro and kills. Example: against a
			// best of 0 kills and 8 damage, an option with 0 kills and 10 damage is taken, and so
			// is one with 1 kill and 2 damage, on kills.
			if (boptionisworse == false && boptionisbetter == false && iThisResult < ibestdmg)
			{
				boptionisworse = true;
			}
			
			if (boptionisworse == false && boptionisbetter == false && iThisResult > ibestdmg)
			{
				boptionisbetter = true;
			}
			
			if (boptionisworse == false && boptionisbetter == false && iThisHate < ibestbanes)
			{
				boptionisworse = true;
			}
			
			if (boptionisworse == false && boptionisbetter == false && iThisHate > ibestbanes)
			{
				boptionisbetter = true;
			}
			
			// An option that ties on every measure leaves the earlier one in place.
			if (boptionisbetter == true)
			{
				bestattack = thiscombo;
				besttargetcell = thistargetcell;
				bestmove = allmoves[i];
				bestdestination = alldestinations[i];
				ibestaggro = iThisAggro;
				ibestkill = iThisKill;
				ibestbanes = iThisHate;
				ibestdmg = iThisResult;
			}
		}
	
		print ("TEST NPC AI: " + combatscript.currentcombatant + " BEST MOVE: " + bestmove + " BEST DESTINATION: " + bestdestination +   " BEST ATTACK: " + bestattack + " AND BEST ATTACK TARGET: " + besttargetcell + " BEST BANES: " + ibestbanes + " BEST DMG: " + ibestdmg);		
		
		// besttargetcell is non-null only when some option was taken, so it marks whether the pick
		// found anything.
		if (besttargetcell != null)
		{
	thisaiaction = AiActionTypes.MoveAttack;
			charactercombatmovement thisattackersmoves = combatscript.currentcombatant.GetComponent<charactercombatmovement> ();
			// Only the move to bestdestination starts here; AIattackgo reads the best fields to
			// make the attack.
			AImovego (true, thisattackersmoves.homegrid);
			if (!bsecondpass && thisattackerstactics)
			{
				// The opening attack and move are marked used only when the chosen option contains
				// them. Otherwise the restriction stays in force for the next call.
				if (thisattackerstactics.openingattack && !thisattackerstactics.bopeningattackused && thisattackerstactics.openingattack == bestattack)
				{
					thisattackerstactics.bopeningattackused = true;
				}
				
				
				if (thisattackerstactics.openingmove && !thisattackerstactics.bopeningmoveused && thisattackerstactics.openingmove == bestmove)
				{
					thisattackerstactics.bopeningmoveused = true;
				}
			}
		}
		else
		{

		//nothing found while the opening attack or move was still reserved, so try again without that restriction:
		if (thisattackerstactics)
		{
		// && binds tighter than ||, so this reads as an unused opening attack or an unused opening
		// move.
		if (thisattackerstactics.openingattack && !thisattackerstactics.bopeningattackused || thisattackerstactics.openingmove && !thisattackerstactics.bopeningmoveused)
		{
			if (!bsecondpass)
			{
				// The second pass reuses the shrunk arrays without the opening filter. yield break
				// keeps this pass from also falling through to the approach search.
				StartCoroutine (AIpickattack (true));
				yield break;
			}
		}
		}
		// With nothing taken, the NPC looks for an approach instead, always as not fleeing.
		thisaiaction = AiActionTypes.MoveMove;
		StartCoroutine (AIfindapproach(false));
		}
	}
	
	public IEnumerator AIfindapproach (bool bisfleeing)
	{
		// Lists first move × second move × living player combinations. The same move list serves
		// both steps, so pairs such as (move A, move A) are included. Example: 2 moves and 3
		// living players start 12 checks, or 4 when fleeing.
		print ("AI find approach firing");
		thisaiaction = AiActionTypes.MoveMove;
		itotalattackscount = 0;
		iattacksetspassedin = 0;
		iattacksetspassedout = 0;
		// All seven arrays go back to 10000 because both pick methods shrink the ones they use.
		System.Array.Resize <combatattack> (ref allattacks, 10000);
		System.Array.Resize <gridcellscript> (ref alltargetcells, 10000);
		System.Array.Resize <combatmove> (ref allmoves, 10000);
		System.Array.Resize <gridcellscript> (ref alldestinations, 10000);
		
		System.Array.Resize <combatmove> (ref allsecondmoves, 10000);
		System.Array.Resize <gridcellscript> (ref allseconddestinations, 10000);
		System.Array.Resize <int> (ref alltargetdistances, 10000);
		
		combatattack [] someattacks = new combatattack[10000];
		gridcellscript [] sometargetcells= new gridcellscript[10000];
		combatmove [] somemoves = new combatmove[10000];
		gridcellscript [] somedestinations= new gridcellscript[10000];
		int iThinkingInt = 0;
		int iThinkingTwo = 0;
		int iThinkingThree = 0;
		
		charactercombatmovement thisattackersmoves = combatscript.currentcombatant.GetComponent<charactercombatmovement> ();
		combatscript.currentbooster = combatscript.currentcombatant.boosters[0] as combatbooster;
		//create all possible first move/approach targets to ponder: 
		for (; iThinkingInt < combatscript.currentcombatant.moves.Length && combatscript.currentcombatant.moves[iThinkingInt] != null; iThinkingInt ++)
		{
			combatmove thismove1 = combatscript.currentcombatant.moves[iThinkingInt] as combatmove;
				
				for (; iThinkingTwo < combatscript.currentcombatant.moves.Length && combatscript.currentcombatant.moves[iThinkingTwo] != null; iThinkingTwo ++)
				{
					
					combatmove thismove2 = combatscript.currentcombatant.moves[iThinkingTwo] as combatmove;
					
					for (; iThinkingThree < combatscript.walkscript.ocombatpcs.Length; iThinkingThree ++)
					{
					if (!combatscript.walkscript.ocombatpcs[iThinkingThree].GetComponent<charactercombatsheet> ().bisdead)
						{
							charactercombatmovement thistargetsloc = combatscript.walkscript.ocombatpcs[iThinkingThree].GetComponent<charactercombatmovement> ();
							iattacksetspassedin ++;
							yield return null;
							charactercombatsheet npcsheet = combatscript.currentcombatant.GetComponent<charactercombatsheet> ();
							// Foe types other than Ranged check a melee approach toward the
							// player, and Ranged ones a ranged approach; neither check runs while
							// fleeing.
							if (npcsheet.FoeType != FoeTypes.Ranged && !bisfleeing)
							{
							StartCoroutine (gridscript.AIcheckmeleeapproach(thisattackersmoves.homegrid, thistargetsloc.homegrid, thismove1, thismove2));
							}
							
							if (npcsheet.FoeType == FoeTypes.Ranged && !bisfleeing)
							{
							StartCoroutine (gridscript.AIcheckrangedapproach (thisattackersmoves.homegrid, thistargetsloc.homegrid, thismove1, thismove2));
							}
							
							if (bisfleeing)
							{
								// When fleeing, the ranged check targets the tactic's escape point
								// instead of the player. The break leaves the player loop after
								// the first living player, so each move pair makes one check.
								// Within this class, fleeing is set only when AIchooseapproach
								// found this component.
								AIcombattactics thiscogntion = combatscript.currentcombatant.GetComponent<AIcombattactics> ();
								gridcellscript escapespot = thiscogntion.escapepoint;
								StartCoroutine (gridscript.AIcheckrangedapproach (thisattackersmoves.homegrid, escapespot, thismove1, thismove2));
								break;
							}
						
						}
						
					}
				iThinkingThree = 0;	
				}
			iThinkingTwo = 0;
		}

	while (iattacksetspassedin > iattacksetspassedout)
	{
		yield return null;
	}
	print ("AIFINDAPPROACH ALL SETS PASSED IN AND PASSED OUT, NOW CALLING AIPICKDOUBLEMOVE");
	yield return null;
	// Scores as a non-final pass and passes the fleeing flag on.
	AIpickdoublemove (false, bisfleeing);

	}
	
	public void AIcollatemove (gridcellscript destinationone, gridcellscript destinationtwo, combatmove currentmove1, combatmove currentmove2, int itargetdistances)
	{
		// A null first destination records nothing, but the call is still counted as reported so
		// the waiting search can end.
		if (destinationone != null)
		{
		allmoves[itotalattackscount] = currentmove1;
		alldestinations[itotalattackscount] = destinationone;
		allsecondmoves[itotalattackscount] = currentmove2;
		allseconddestinations[itotalattackscount] = destinationtwo;
		alltargetdistances[itotalattackscount] = itargetdistances;
		
		itotalattackscount ++;
		}
		iattacksetspassedout ++;
		
	}
	
	public void AIcollatemoves (gridcellscript[] destinationone, gridcellscript[] destinationtwo, combatmove currentmove1, combatmove currentmove2, int[] itargetdistances)
	{
		print ("FIRING AICOLLATEMOVES FOR DOUBLE MOVE, POISSBLE MOVES: " + destinationone.Length + " ATTACK SETS PASSED OUT BEFORE THIS ONE: " + iattacksetspassedout + " TOTAL: " + itotalattackscount);
		// The three arrays are paired by index, and the length of destinationone sets how many
		// options are appended.
		for (int i = 0; i < destinationone.Length; i ++)
		{
			allmoves[itotalattackscount] = currentmove1;
			alldestinations[itotalattackscount] = destinationone[i];
			allsecondmoves[itotalattackscount] = currentmove2;
			allseconddestinations[itotalattackscount] = destinationtwo[i];
			alltargetdistances[itotalattackscount] = itargetdistances[i];
			itotalattackscount ++;
			
		}
		iattacksetspassedout ++;
	}
	
	void AIpickdoublemove (bool bfinalpass, bool bisfleeing)
	{

		print ("AIPICK DOUBLEMOVE FIRING, TOTAL ATTACKS: " + itotalattackscount);
		// The five arrays are shrunk to the filled count; entry i of each describes one
		// double-move option.
		System.Array.Resize <combatmove> (ref allmoves, itotalattackscount);
		System.Array.Resize <gridcellscript> (ref alldestinations, itotalattackscount);
		System.Array.Resize <combatmove> (ref allsecondmoves, itotalattackscount);
		System.Array.Resize <gridcellscript> (ref allseconddestinations, itotalattackscount);
		System.Array.Resize <int> (ref alltargetdistances, itotalattackscount);
	
		bestmove = null;
		bestdestination = null;
		bestsecondmove = null;
		bestseconddestination = null;
		besttargetdistance = 99;
	    
	    // Aggro and kill baselines of 99, with the threat flag starting true, let the first option
	    // win on an unthreatened cell or on any count below 99.
	    int iBestKill = 99;
		int iBestAggro = 99;
		
		bool bisinthreatzone = true;
		
		charactercombatmovement thisattackersmoves = combatscript.currentcombatant.GetComponent<charactercombatmovement> ();

							for (int i = 0; i < allmoves.Length; i ++)
							{
							

						gridcellscript thispossibleplace;
					
						// An option is judged by where it ends: its second destination when set,
						// otherwise its first.
						if (allseconddestinations[i])
							{
								thispossibleplace = allseconddestinations [i];
							}
						else
							{	
							thispossibleplace = alldestinations [i];
							}
						
								print ("pickingdoublemove firing: checking up on this possible final(second) destination: " + allseconddestinations[i]);
								charactercombatsheet attackerssheet = combatscript.currentcombatant.GetComponent<charactercombatsheet> ();
								int iThisAggro = 99;
								int iThisKill = 99;
								bool bthiscellisinthreatzone;
						
									
								
								if (thispossibleplace.gridtype == Gridtypes.Threatened || thispossibleplace.gridtype == Gridtypes.ActorThreatened)
								{
									bthiscellisinthreatzone = true;
								}
								else
								{
									bthiscellisinthreatzone = false;
								}

								// Here iThisKill is the number of living players visible from the
								// cell and iThisAggro is the grid's adjacent-foe count; lower is
								// better for both.
								iThisKill = countfoesinview(thispossibleplace);
								iThisAggro = gridscript.foesadjacent (thispossibleplace);
								
								bool bThisIsBetter = false;
								bool bThisIsWorse = false;
								
								
									// Unless fleeing, a cell with no player in view is pushed to
									// 99, and so is a cell with no adjacent foe for a melee NPC.
									// Example: for a melee NPC, a cell next to one foe (1) beats
									// one next to none (99), while a ranged NPC keeps 0 and
									// prefers no neighbours.
									if (iThisKill == 0 && !bisfleeing)
									{
										iThisKill = 99;
									}
									
									
									if (attackerssheet.FoeType == FoeTypes.Melee && iThisAggro == 0 && !bisfleeing)
									{
										iThisAggro = 99;
									}				
								
								
								if (iThisAggro < iBestAggro)
								{
									bThisIsBetter = true;
								}
								
								if (iThisAggro > iBestAggro)
								{
									bThisIsWorse = true;
								}
								
								// Tests run in order: fewer adjacent foes, then leaving a
								// threatened cell, then fewer players in view, then a shorter
								// target distance. The threat test that rejects does not check
								// bThisIsBetter, and an option marked better still swaps in.
								if (bThisIsWorse == false && bThisIsBetter == false && bthiscellisinthreatzone == false && bisinthreatzone == true)
								{
									bThisIsBetter = true;
								}
								
								if (bThisIsWorse == false && bthiscellisinthreatzone == true && bisinthreatzone == false)
								{
									bThisIsWorse = true;
								}
								
								if (bThisIsWorse == false && bThisIsBetter == false && iThisKill < iBestKill)
								{
									bThisIsBetter = true;
								}
								
								if (bThisIsWorse == false && bThisIsBetter == false && iThisKill > iBestKill)
								{
									bThisIsWorse = true;
								}
								
								if (bThisIsWorse == false && bThisIsBetter == false && alltargetdistances[i] < besttargetdistance)
								{
									bThisIsBetter = true;
								}
							
								if (bThisIsWorse == false && bThisIsBetter == false && alltargetdistances[i] > besttargetdistance)
								{
									bThisIsWorse = true;
								}
								
								if (bThisIsBetter == true)
								{
									bestmove = allmoves [i];
									bestdestination = alldestinations [i];

									bestsecondmove = allsecondmoves [i];
									bestseconddestination = allseconddestinations [i];
									besttargetdistance = alltargetdistances [i];
									
									iBestAggro = iThisAggro;
									iBestKill = iThisKill;
									bisinthreatzone = bthiscellisinthreatzone;
								}
							}
							
							print ("TEST NPC AI: " + combatscript.currentcombatant + " BEST MOVE: " + bestmove + " BEST DESTINATION: " + bestdestination + " BEST SECOND MOVE: " + bestsecondmove + " BEST SECOND DESTINATION: " + bestseconddestination + " IN THREAT ZONE: " + bisinthreatzone + " FOES ADJACENT: " + iBestAggro  + " FOES IN VIEW: " + iBestKill);
							thisaiaction = AiActionTypes.MoveMove;
							thisattackersmoves = combatscript.currentcombatant.GetComponent<charactercombatmovement> ();
							
							// While fleeing, an escape threshold below 101 is lowered to one under
							// the current hit points, so the next AIchooseapproach flees again
							// only after more damage. Example: 20 hp with an iescapehp of 25 sets
							// it to 19.
							if (bisfleeing && combatscript.currentcombatant.GetComponent<AIcombattactics> ().iescapehp < 101)
							{
								combatscript.currentcombatant.GetComponent<AIcombattactics> ().iescapehp = combatscript.currentcombatant.ihitpoints-1;
							}
							
							if (bisfleeing)
							{
								combatscript.currentcombatant.combatbarkai (aiactions.Flee);
							}
							else
							{
								combatscript.currentcombatant.combatbarkai (aiactions.Search);
							}
							
							// Only the first step of the chosen pair starts here; the second pair
							// stays in the best fields for AImovego with firstmove false.
							AImovego (true, thisattackersmoves.homegrid);
				
	}
	
	//called if all the NPC's ranged and melee foe detection aren't valid
	public IEnumerator AIfindfoe()
	{
				//abridged from attack finding
		thisaiaction = AiActionTypes.MoveMove;
		// Does the same reset and listing as AIfindapproach, but checks every living player with
		// AIchecksearches whatever the foe type. It scores with the final-pass flag set and
		// fleeing off.
		itotalattackscount = 0;
		iattacksetspassedin = 0;
		iattacksetspassedout = 0;
		System.Array.Resize <combatattack> (ref allattacks, 10000);
		System.Array.Resize <gridcellscript> (ref alltargetcells, 10000);
		System.Array.Resize <combatmove> (ref allmoves, 10000);
		System.Array.Resize <gridcellscript> (ref alldestinations, 10000);
		
		System.Array.Resize <combatmove> (ref allsecondmoves, 10000);
		System.Array.Resize <gridcellscript> (ref allseconddestinations, 10000);
		System.Array.Resize <int> (ref alltargetdistances, 10000);
		
		combatattack [] someattacks = new combatattack[1000];
		gridcellscript [] sometargetcells= new gridcellscript[10000];
		combatmove [] somemoves = new combatmove[10000];
		gridcellscript [] somedestinations= new gridcellscript[10000];
		int iThinkingInt = 0;
		int iThinkingTwo = 0;
		int iThinkingThree = 0;
		
		charactercombatmovement thisattackersmoves = combatscript.currentcombatant.GetComponent<charactercombatmovement> ();
		combatscript.currentbooster = combatscript.currentcombatant.boosters[0] as combatbooster;
		//create all possible first move/approach targets to ponder (the move list stops at the first null entry):
		for (; iThinkingInt < combatscript.currentcombatant.moves.Length && combatscript.currentcombatant.moves[iThinkingInt] != null; iThinkingInt ++)
		{
			// This search yields at every level of its loops, so it spreads over more frames than
			// the other searches.
			yield return null;
			combatmove thismove1 = combatscript.currentcombatant.moves[iThinkingInt] as combatmove;
				
				for (; iThinkingTwo < combatscript.currentcombatant.moves.Length && combatscript.currentcombatant.moves[iThinkingTwo] != null; iThinkingTwo ++)
				{
					
					
					yield return null;
					combatmove thismove2 = combatscript.currentcombatant.moves[iThinkingTwo] as combatmove;
					
					for (; iThinkingThree < combatscript.walkscript.ocombatpcs.Length; iThinkingThree ++)
					{
						yield return null;
					if (!combatscript.walkscript.ocombatpcs[iThinkingThree].GetComponent<charactercombatsheet> ().bisdead)
						{
							charactercombatmovement thistargetsloc = combatscript.walkscript.ocombatpcs[iThinkingThree].GetComponent<charactercombatmovement> ();
							iattacksetspassedin ++;
							yield return null;
							charactercombatsheet npcsheet = combatscript.currentcombatant.GetComponent<charactercombatsheet> ();
							StartCoroutine (gridscript.AIchecksearches(thisattackersmoves.homegrid, thistargetsloc.homegrid, thismove1, thismove2));
						}
						
					}
				iThinkingThree = 0;
				}
			iThinkingTwo = 0;
		}

	while (iattacksetspassedin > iattacksetspassedout)
	{
		yield return null;
	}
	
		
		yield return null;
		AIpickdoublemove (true, false);

	
	}
	
	public int countfoesinview (gridcellscript viewfrompoint)
	{
		// Counts living players whose current cell passes the line-of-sight check from
		// viewfrompoint; the count is 0 when none are visible.
		int tracking = 0;
		int iThisKill = 0;
		for (; tracking < combatscript.walkscript.ocombatpcs.Length; tracking ++)
		{
			charactercombatmovement thesefolkshomegrid = combatscript.walkscript.ocombatpcs[tracking].GetComponent<charactercombatmovement> ();
			gridcellscript thesefolksgrid = thesefolkshomegrid.currentcell;
			
			if (gridscript.losscript.checkvisfromgrids (viewfrompoint, thesefolksgrid, false) == true && !combatscript.walkscript.ocombatpcs[tracking].GetComponent<charactercombatsheet> ().bisdead)
			{
				iThisKill ++;
			}
		}
		
		return iThisKill;
	}
	
	//the AI knows what it's doing and will stride in for the attack!
	public void AImovego (bool firstmove, gridcellscript startpoint)
	{
		print ("AI move is go");
		// With firstmove true the first step of the best pair is used, otherwise the second step.
		combatmove currentmove = null;
		gridcellscript currentdest = null;
		if (firstmove)
		{ 
			currentmove = bestmove;
			currentdest = bestdestination;		
		}
		else
		{
			currentmove = bestsecondmove;
			currentdest = bestseconddestination;
		}
		// A move starts only when there is a destination that differs from startpoint. The move
		// budget comes from setmove, and the destination's coordinates go to the grid's click
		// handler.
		if (currentdest !=null && (startpoint != currentdest))
		{ 
		combatscript.currentmove = currentmove;
		combatscript.imovesleft = combatscript.setmove (currentmove);
		gridscript.movemouseclick (currentdest.icoord1, currentdest.icoord2);
		}
		else
		{
			//no move is needed, so report the move as complete
			if (firstmove)
			{
			// The event name tells the combat state machine which step ended without moving.
			combatscript.combatmasterFSM.Fsm.Event ("PC Move Complete");
			}
			else
			{
			combatscript.combatmasterFSM.Fsm.Event ("NPC Second Move Complete");
			}
		}
	}
	
	public void AIattackgo ()
	{
		// Expects bestattack and besttargetcell from a pick that found an option. The combatant
		// barks the attack's code before the target cell is clicked on the grid.
		combatscript.currentattack = bestattack;
		combatscript.currentcombatant.combatbarkattack (bestattack.BarkCode);
		gridscript.attackmouseclick (besttargetcell.icoord1, besttargetcell.icoord2, besttargetcell);
	}
	
}
