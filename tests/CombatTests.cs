/*
 * xUnit tests that load combat.json with Run.scene, drive it with a script of host commands
 * (frames, click, point, wait, drag, send, labels), and check the returned log and the state of
 * scene components. Run.more continues the scene already loaded, so a test can change assets or
 * stats between batches of commands, for example before the Start Combat click reads them. Each
 * class has small static helpers that find cells by their Grid/(x, y) names and fighters by their
 * "name Combat" objects. CheckBaneTests.bane builds throwaway combatbane assets that the other
 * classes reuse. Many fights open by walking the Hero from (-2, 0) to (0, 0), next to the Brute on
 * (1, 0).
 */
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using Xunit;

/// <summary>A fight on a small hex grid: the Hero against a Brute and an Imp (tests/scenes/combat.json).</summary>
public class CombatTests
{
	/// <summary>
	/// Loads the scene, waits two frames, clicks Start Combat and waits three more frames, then
	/// runs any extra commands. Every test that calls it therefore begins inside a running fight,
	/// and it returns the log of the whole run.
	/// </summary>
	static string start(params string[] more) => Run.scene("combat.json", new[] { "frames 2", "click Start Combat", "frames 3" }.Concat(more).ToArray());
	/// <summary>
	/// Grid cells are named by their hex coordinates, so cell(0, -1) finds the object Grid/(0, -1).
	/// </summary>
	static gridcellscript cell(int x, int y) => SceneLoader.find($"Grid/({x}, {y})").GetComponent<gridcellscript>();
	/// <summary>
	/// Each fighter fights as a separate object named after it with " Combat" added, so
	/// fighter("Hero") finds Hero Combat.
	/// </summary>
	static charactercombatmovement fighter(string name) => SceneLoader.find(name + " Combat").GetComponent<charactercombatmovement>();
	/// <summary>
	/// Looked up again on every use, so it always reads the master of the scene that is loaded now.
	/// </summary>
	static combatmaster master => GameObject.Find("C1 Combat Master").GetComponent<combatmaster>();

	[Fact]
	public void a_click_on_a_reachable_cell_walks_the_hero_there()
	{
		start();
		ExploreTests.lowerground().layer = 10; // under the cells, on their layer: the ray meets the cell first
		// Run.more goes on in the scene that start loaded, and the log it returns is asserted
		// below.
		string log = Run.more("click Grid/(0, -1)", "point 960 900", "wait 3");
		var hero = fighter("Hero");
		// The expected text is the move code's own log line, so it must match that line word for
		// word.
		Assert.Contains("Movego is firing, this path has a length of: 3", log);
		Assert.Equal(cell(0, -1), hero.homegrid);
		Assert.True(Vector3.Distance(hero.transform.position, cell(0, -1).transform.position) < 0.3f, hero.transform.position.ToString());
		Assert.Equal(1, master.imovesleft);
	}

	[Fact]
	public void a_cell_out_of_reach_or_blocked_is_not_a_move()
	{
		// (3, 0) lies beyond the Hero's reach, and (2, -1) holds the wall that the area tests also
		// avoid, so neither click may move the Hero off its start at (-2, 0).
		start("click Grid/(3, 0)", "click Grid/(2, -1)", "wait 1");
		Assert.Equal(cell(-2, 0), fighter("Hero").homegrid);
		Assert.False(cell(3, 0).bishightlighed || cell(2, -1).bishightlighed);
	}

	[Fact]
	public void stepping_next_to_a_foe_ends_the_move_on_a_threatened_cell()
	{
		// (0, 0) is next to the Brute on (1, 0), so ending there makes the cell ActorThreatened
		// and sends the master's state machine from PC Move to PC Attack.
		string log = start("click Grid/(0, 0)", "point 960 900", "wait 3");
		var hero = fighter("Hero");
		Assert.Equal(cell(0, 0), hero.homegrid);
		Assert.Equal(Gridtypes.ActorThreatened, cell(0, 0).gridtype);
		Assert.True(hero.GetComponent<charactercombatsheet>().bisthreatened);
		Assert.Contains("event 'PC Move Complete' from 'PC Move' to 'PC Attack'", log);
	}

	[Fact]
	public void a_fighter_that_starts_its_turn_beside_a_foe_is_threatened_and_its_ranged_attacks_are_blocked()
	{
		Run.scene("combat.json", "frames 2");
		// tPClocations[0] is the Hero's start cell. It is moved to (0, 0), next to the Brute,
		// after the scene loads but before Start Combat, which is when the start cells are read.
		SceneLoader.find("Fight").GetComponent<combatspecs>().tPClocations[0] = cell(0, 0).transform;
		// labels writes the UI label texts into the log, and that is how the caption of Attack
		// Button 2 is checked.
		string log = Run.more("click Start Combat", "frames 3", "click C1 Combat Master/Over Button", "frames 2", "labels");
		Assert.True(fighter("Hero").GetComponent<charactercombatsheet>().bisthreatened);
		// The expected caption keeps the label's own line break and spacing, so it must match
		// character for character.
		Assert.Contains("Attack Button 2/Label: Burst\n MELEE BLOCKED", log);
	}

	[Fact]
	public void a_boss_out_of_reach_approaches_and_its_turn_passes()
	{
		Run.scene("combat.json", "frames 2");
		// The Brute is placed at (2, -3), far from the party, before combat begins.
		SceneLoader.find("Fight").GetComponent<combatspecs>().tfoelocations[0] = cell(2, -3).transform;
		Run.more("click Start Combat", "frames 3");
		var brute = fighter("Brute").GetComponent<charactercombatsheet>();
		// The boss type and the movement penalty of -3 are set on the Brute's combat sheet, which
		// only exists after combat has started.
		brute.FoeType = FoeTypes.Boss;
		brute.imovementmod = -3;
		string log = Run.more("click C1 Combat Master/Over Button", "frames 2", "click C1 Combat Master/Over Button", "wait 8");
		Assert.Contains("AI find approach firing", log);
		// The Brute is no longer on (2, -3), so it moved toward the party even though it could
		// reach nobody.
		Assert.NotEqual(cell(2, -3), fighter("Brute").homegrid);
		// The Ally's turn comes after the Brute's, which shows that the Brute's turn ended and
		// passed on.
		Assert.Contains("new character acting!! it's Ally Combat", log);
	}

	[Fact]
	public void burst_and_wall_areas_hold_exactly_the_fighters_in_their_cells()
	{
		start();
		// aiscopetargets is given the Brute's cell (1, 0), the Hero's start (-2, 0) and the
		// attack, and it returns the fighters inside that attack's area.
		var grid = master.currentcombatgrid;
		var expected = new[] { fighter("Brute"), fighter("Imp") };
		foreach (var attack in new[] { "Burst", "Wall Strike" })
		{
			var thisattack = master.currentcombatant.attacks.OfType<combatattack>().First(a => a.sname == attack);
			var targets = grid.aiscopetargets(cell(1, 0), cell(-2, 0), thisattack);
			// Both areas must hold exactly the Brute and the Imp. Ordering both lists by name
			// makes the check ignore the order in which the grid returns them.
			Assert.Equal(expected.OrderBy(f => f.name), targets.OrderBy(f => f.name));
		}
		// A burst aimed at (1, -3) must find no fighter at all.
		Assert.Empty(grid.aiscopetargets(cell(1, -3), cell(-2, 0), master.currentcombatant.attacks.OfType<combatattack>().First(a => a.sname == "Burst")));
	}

	[Fact]
	public void a_push_moves_its_target_away_onto_the_destination_cell()
	{
		// The Hero walks to (1, -2), in line with the Brute on (1, 0), and Attack Button 1 picks
		// Shove. The push goes on along that line, +2 in y, so it lands the Brute on (1, 0) + (0,
		// 2) = (1, 2).
		string log = start("click Grid/(1, -2)", "point 960 900", "wait 3", "click C1 Combat Master/Attack Button 1", "click Grid/(1, 0)", "point 960 900", "wait 1.5");
		Assert.Contains("setting currentattack to: Shove", log);
		// After 1.5 seconds the Brute's current cell is already (1, 2). Its home cell is checked
		// only after the next wait.
		Assert.Equal(cell(1, 2), fighter("Brute").currentcell);
		// the knockback lands it there and it stands up on its new home cell before the turn passes
		log = Run.more("wait 1.5");
		Assert.Equal(cell(1, 2), fighter("Brute").homegrid);
		Assert.Contains("new character acting!! it's Brute Combat", log);
	}

	[Fact]
	public void a_push_into_a_wall_crashes_the_target_with_the_walls_bane_when_it_knocks_back()
	{
		start("click Grid/(0, 0)", "point 960 900", "wait 3");
		// The scene's Dazed bane becomes the bane that every wall below gives when something
		// crashes into it.
		var dazed = Object.FindObjectsOfType<combatbane>().First(b => b.sbanename == "Dazed");
		// the push's first step can only go to (2, 0), and walls stand beyond it
		foreach (var wall in new[] { cell(1, 1), cell(3, 0), cell(3, -1), cell(2, 1) })
		{
			wall.gridtype = Gridtypes.Wall;
			wall.wallcrashbane = dazed;
		}
		var brute = fighter("Brute").GetComponent<charactercombatsheet>();
		// Two frames after the attack is aimed, the Brute still has no bane. The wall's bane comes
		// only with the knockback, not when the attack is picked.
		Run.more("click C1 Combat Master/Attack Button 1", "click Grid/(1, 0)", "frames 2");
		Assert.Null(brute.banelist[0]);
		Run.more("point 960 900", "wait 3");
		// The push from (0, 0) through (1, 0) goes along +x, but walls stand round (2, 0), so the
		// Brute stops there after one step and takes Dazed from the crash.
		Assert.Equal(cell(2, 0), fighter("Brute").homegrid);
		Assert.Equal(dazed, brute.banelist[0]);
	}

	[Fact]
	public void a_flee_runs_its_target_away_before_the_turn_passes_and_it_can_move_again_on_its_own()
	{
		start("click Grid/(0, 0)", "point 960 900", "wait 3");
		// Push Two is switched to a flee with animation 70, so the same Shove now makes its target
		// run away instead of being pushed.
		var shove = Object.FindObjectsOfType<attackforcedmovement>().First(f => f.name == "Push Two");
		shove.fmovetype = ForcedMoveTypes.Flee;
		shove.iFManim = 70;
		string log = Run.more("click C1 Combat Master/Attack Button 1", "click Grid/(1, 0)", "point 960 900", "wait 2");
		Assert.Contains("FLEEYOUFOOL FIRING FOR: Brute Combat", log);
		Assert.Equal(cell(3, 0), fighter("Brute").homegrid);
		// The flee message must come before ALL ATTACKS ARE OVER, so the flee ends inside the
		// attack, not after the turn.
		Assert.True(log.IndexOf("ALL ATTACKS ARE OVER") > log.IndexOf("FLEEYOUFOOL"));
		log = Run.more("wait 4");
		Assert.Contains("new character acting!! it's Ally Combat", log);
		Assert.DoesNotContain("Error:", log);
	}

	[Fact]
	public void an_ally_in_a_foes_only_burst_does_not_react_whatever_the_last_attack_made_it()
	{
		// the Brute's slash made the Hero its primary target; the Ally's burst on the Hero's cell lists him first
		start("click Grid/(0, 0)", "point 960 900", "wait 3", "click Grid/(1, 0)", "point 960 900", "wait 8");
		// The Over Button passes the turn. Attack Button 2 then aims the burst at the Hero's cell
		// (0, 0), and the Brute on (1, 0) is also in the area.
		string log = Run.more("click C1 Combat Master/Over Button", "frames 2", "click C1 Combat Master/Attack Button 2", "click Grid/(0, 0)", "point 960 900", "wait 3");
		// Only the log before the Imp's turn is kept, so nothing that happens on the Imp's turn
		// can meet or break the checks below.
		log = log.Substring(0, log.IndexOf("it's Imp Combat"));
		// The Brute on (1, 0) reacts to the hit. The Hero on (0, 0) is on the attacker's side, so
		// he must not react, even though the last attack made him a primary target.
		Assert.Contains("TARGET REACTING TO HIT: (1, 0)", log);
		Assert.DoesNotContain("TARGET REACTING TO HIT: (0, 0)", log);
	}

	[Fact]
	public void a_move_with_effects_shows_its_aura_while_running_then_one_burst()
	{
		Run.scene("combat.json", "frames 2");
		// A fresh movesfx asset gets two new, empty objects as its aura and its burst, and it
		// becomes Stride's only effect set before combat starts.
		var dust = ScriptableObject.CreateInstance<movesfx>();
		dust.taura = new GameObject("Dust Aura").transform;
		dust.tburst = new GameObject("Dust Burst").transform;
		Object.FindObjectsOfType<combatmove>().First(m => m.name == "Stride").MoveSfxByStyle = new[] { dust };
		// Counts the copies spawned from a template by the "(Clone)" that Unity adds to their
		// names.
		int clones(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");
		Run.more("click Start Combat", "frames 3", "click Grid/(0, -1)", "point 960 900", "frames 6");
		// Six frames into the walk to (0, -1), exactly one aura copy exists.
		Assert.Equal(1, clones("Dust Aura"));
		string log = Run.more("wait 3");
		Assert.Equal(cell(0, -1), fighter("Hero").homegrid);
		// Once the move has ended the aura copy is gone and exactly one burst copy has been
		// spawned.
		Assert.Equal(0, clones("Dust Aura"));
		Assert.Equal(1, clones("Dust Burst"));
		Assert.DoesNotContain("Error:", log);
	}

	[Fact]
	public void a_move_with_a_swap_trades_places_with_the_ally_on_its_destination()
	{
		Run.scene("combat.json", "frames 2");
		var stride = Object.FindObjectsOfType<combatmove>().First(m => m.name == "Stride");
		// The swap borrows the Push Two forced move to carry the ally off the destination cell.
		stride.swapmovefm = Object.FindObjectsOfType<attackforcedmovement>().First(f => f.name == "Push Two");
		// a blink: every step is a jump with the swap animation, and it may end on an ally
		stride.Grid_Type_Moves = new[] { Gridtypes.Open, Gridtypes.AllyOccupied }.Select(type => {
			// One Jump step with animation 208 is made for each of Open and AllyOccupied, so
			// Stride may end on a cell an ally stands on.
			var jump = ScriptableObject.CreateInstance<gridtypemoves>();
			jump.Gridtype = type;
			jump.Animation = 208;
			jump.MoveType = Movetypes.Jump;
			return jump;
		}).ToArray();
		Run.more("click Start Combat", "frames 3", "click Grid/(-2, -1)", "point 960 900", "wait 4");
		// The Hero jumps onto (-2, -1), the Ally's start cell, and the Ally is swapped back onto
		// (-2, 0), the Hero's start cell.
		Assert.Equal(cell(-2, -1), fighter("Hero").homegrid);
		Assert.Equal(cell(-2, 0), fighter("Ally").homegrid);
	}
}

public class CombatFlowTests
{
	static combatmaster master => GameObject.Find("C1 Combat Master").GetComponent<combatmaster>();
	static charactercombatsheet sheet(string name) => SceneLoader.find(name + " Combat").GetComponent<charactercombatsheet>();

	[Fact]
	public void the_hero_attacks_then_the_brute_picks_and_makes_its_attack_before_the_ally()
	{
		Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3");
		sheet("Hero").iaggro = 2; // stealthed, it is still the best target
		// The Hero walks to (0, 0) and strikes the Brute on (1, 0). The twelve seconds let the
		// Brute's AI turn and the start of the Ally's turn play out.
		string log = Run.more("click Grid/(0, 0)", "point 960 900", "wait 3", "click Grid/(1, 0)", "point 960 900", "wait 12");
		Assert.True(sheet("Brute").ihitpoints < 30, "brute " + sheet("Brute").ihitpoints);
		// The AI log line names its chosen move, destination cell and attack: the Brute stays on
		// (1, 0) and slashes the Hero.
		Assert.Contains("TEST NPC AI: Brute Combat (charactercombatsheet) BEST MOVE: Stride (combatmove) BEST DESTINATION: (1, 0) (gridcellscript) BEST ATTACK: Slash", log);
		Assert.True(log.IndexOf("it's Brute Combat") < log.IndexOf("it's Ally Combat"));
		Assert.True(sheet("Hero").ihitpoints < 60, "hero " + sheet("Hero").ihitpoints);
		Assert.Contains("new character acting!! it's Ally Combat", log);
		// With the Ally's turn started, the master's state machine is back in PC Move, waiting for
		// the player.
		Assert.Equal("PC Move", master.GetComponent<PlayMakerFSM>().ActiveStateName);
	}

	[Fact]
	public void starting_a_fight_puts_everyone_on_their_cells_in_combat()
	{
		// A single frame after the click is enough for everyone to be placed and for the combat
		// flag to be set.
		string log = Run.scene("combat.json", "frames 2", "click Start Combat", "frames 1");
		Assert.Contains("Beginning combat, moving pcs to start locations", log);
		// InCombat is a Dialogue System Lua variable, so combat state can also be read from
		// conversations.
		Assert.True(PixelCrushers.DialogueSystem.DialogueLua.GetVariable("InCombat").AsBool);
		Assert.Equal("(1, 0)", SceneLoader.find("Brute Combat").GetComponent<charactercombatmovement>().homegrid.name);
		Assert.Equal("(-2, -1)", SceneLoader.find("Ally Combat").GetComponent<charactercombatmovement>().homegrid.name);
		// The exploration object named Brute can no longer be found while its combat copy fights.
		Assert.False(GameObject.Find("Brute"));
	}

	[Fact]
	public void a_right_click_on_a_combat_button_opens_its_stat_window()
	{
		Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3");
		// an unused (empty) slot in the move's list is skipped
		var stride = Object.FindObjectsOfType<combatmove>().First(m => m.name == "Stride");
		stride.Grid_Type_Moves = stride.Grid_Type_Moves.Append(null).ToArray();
		// each reaction clause that adds a bane is labelled with its own grid, past one that adds none
		var scorch = ScriptableObject.CreateInstance<combatclauseaddbane>();
		scorch.banetoinflict = Object.FindObjectsOfType<combatbane>().First(b => b.sbanename == "Dazed");
		stride.reactionclauselist = new combatclause[] { ScriptableObject.CreateInstance<combatclausemodaccuracy>(), scorch };
		stride.reactiongrids = new[] { Gridtypes.Zone, Gridtypes.Trap };
		// The trailing "right" makes this a right click. Attack Button 0 is Stride, as the title
		// checked below shows.
		string log = Run.more("click C1 Combat Master/Attack Button 0 right", "labels");
		Assert.Contains("Stat Panel/Stat Info Title Text: Move Power: Stride", log);
		Assert.Contains("Stat Panel/Move Info/Move Stat Info Text: Move 3 Skiprange 0", log);
		Assert.Contains("Climb Up Ladders, Climb Up Walls, ", log);
		// Of the two clauses only the second adds a bane, and it pairs with the second grid type,
		// Trap. So its label is numbered 1 and names Trap, after a clause that adds nothing.
		Assert.Contains("Bane Clause Info Text 1: Trap Inflicts Dazed", log);
		var pit = Object.FindObjectsOfType<combatzonescript>().First(z => z.sname == "Fire Pit");
		// The pit's list starts with a null slot and a clause without a bane, and zoneinfo must
		// pass over both and still report Dazed.
		pit.clauselist = new combatclause[] { null, ScriptableObject.CreateInstance<combatclausemodaccuracy>(), scorch };
		Assert.Contains("Inflicts Dazed", pit.zoneinfo());
	}

	[Fact]
	public void the_game_over_buttons_show_when_the_party_is_down()
	{
		Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3");
		// Both PCs are marked dead after combat has started. The two Over Button clicks then pass
		// turns until the master finds no PC left to act.
		sheet("Ally").bisdead = true;
		sheet("Hero").bisdead = true;
		Run.more("click C1 Combat Master/Over Button", "frames 2", "click C1 Combat Master/Over Button", "frames 3");
		Assert.True(GameObject.Find("C1 Combat Master/Game Over"));
		// After the game over the master's state machine rests in Idle rather than starting
		// another turn.
		Assert.Equal("Idle", master.GetComponent<PlayMakerFSM>().ActiveStateName);
	}

	[Fact]
	public void killing_every_foe_ends_the_fight_and_returns_to_exploration()
	{
		Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3", "click Grid/(0, 0)", "point 960 900", "wait 3");
		// With both foes on 1 hit point, the burst aimed at (1, 0) can fell the Brute and the Imp
		// in one attack, since that area holds both of them.
		sheet("Brute").ihitpoints = 1;
		sheet("Imp").ihitpoints = 1;
		string log = Run.more("click C1 Combat Master/Attack Button 2", "click Grid/(1, 0)", "point 960 900", "wait 8");
		Assert.Contains("NPCS ALL DEAD!!", log);
		Assert.Contains("ending combat", log);
		// bisincombat is static, so this reads the combat flag of the class, not of one master.
		Assert.False(combatmaster.bisincombat);
		// The exploration Hero is back and its combat copy is gone.
		Assert.True(GameObject.Find("Hero") != null && GameObject.Find("Hero Combat") == null);
	}
}

/// <summary>The project's own classes that the build was missing, reached by their jobs.</summary>
public class ProjectGapTests
{
	static charactercombatsheet sheet(string name) => SceneLoader.find(name + " Combat").GetComponent<charactercombatsheet>();

	static void fight() => Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3");
	static combatbane bane(string name) => Object.FindObjectsOfType<combatbane>().First(b => b.sbanename == name);

	/// <summary>
	/// Makes a clause asset set to fire in any phase and for any clause type, so a test can apply
	/// it or call checkclause directly, without staging a real combat phase.
	/// </summary>
	static T clause<T>() where T : combatclause { var c = ScriptableObject.CreateInstance<T>(); c.phases = new[] { Combatphase.Any }; c.thisclausestype = new[] { ClauseTypes.Any }; return c; }

	[Fact]
	public void a_banes_stat_clauses_apply_when_it_lands_and_undo_when_it_goes()
	{
		fight();
		var hero = sheet("Hero");
		var defence = clause<combatclausemoddefence>(); defence.idefencemod = -2; defence.defencetype = DefenceTypes.Melee;
		var movement = clause<combatclausemodmovement>(); movement.movementmod = -1;
		var stealth = clause<combatclausemodstealth>(); stealth.istealthpenalty = 2;
		var resist = clause<combatclausemodFMresist>(); resist.FMtypetomod = ForcedMoveTypes.Push; resist.imodvalue = 3;
		// reducedefence and testsubtype fire with the others and change nothing
		var hobbled = CheckBaneTests.bane("Hobbled", 2, false, defence, movement, stealth, resist, clause<combatclausereducedefence>(), clause<combatclausetestsubtype>());
		// Reads melee defence, movement, aggro and push resist in the same order as the expected
		// changes below: -2, -1, +2 from the stealth penalty and +3 to push resist.
		int[] stats() => new[] { hero.imeleedefence, hero.imovementmod, hero.iaggro, hero.ipushresist };
		int[] before = stats();
		// copabane puts the new bane into slot 0, the slot that removebane is given below.
		hero.copabane(hobbled, false);
		Assert.Equal(new[] { before[0] - 2, before[1] - 1, before[2] + 2, before[3] + 3 }, stats());
		hero.combatscript.banemanagerscript.removebane(hero, 0, hobbled);
		// Removing the bane must bring back every stat exactly, so each clause that changed a stat
		// has to undo it.
		Assert.Equal(before, stats());
	}

	[Fact]
	public void a_burning_bane_knocks_prone_and_burns_at_each_turn_end_until_it_goes()
	{
		fight();
		var hero = sheet("Hero");
		var burn = clause<combatclauseongoingdamage>(); burn.ongoingdmg = 4;
		// Burning lasts 3 turns, burns 4 hit points at each turn end and knocks its holder prone
		// as soon as it lands.
		var burning = CheckBaneTests.bane("Burning", 3, false, burn, clause<combatclauseprone>());
		hero.copabane(burning, false);
		var anim = hero.GetComponent<Animator>();
		Assert.True(anim.GetBool("Prone"));
		int hp = hero.ihitpoints;
		// lying prone it still walks and strikes, and its turn passes
		string log = Run.more("click Grid/(0, 0)", "point 960 900", "wait 3", "click Grid/(1, 0)", "point 960 900", "wait 1.6");
		// One turn end has passed, so exactly one burn of 4 has been taken.
		Assert.Equal(hp - 4, hero.ihitpoints);
		Assert.Contains("ALL ATTACKS ARE OVER", log);
		Assert.Contains("new character acting!! it's Brute Combat", log);
		hero.combatscript.banemanagerscript.removebane(hero, 0, burning);
		// Removing the bane clears the Prone flag at once, and the Animator plays Stand Up one
		// frame later.
		Assert.False(anim.GetBool("Prone"));
		Run.more("frames 1");
		Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Stand Up"));
		// The burn's entry in the Hero's ongoing damage sources goes away with the bane.
		Assert.Empty(hero.ongoingsources);
	}

	[Fact]
	public void an_attacks_bane_clause_previews_its_bane_on_the_hovered_target_and_lands_it_with_its_effects_on_the_hit()
	{
		Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3", "click Grid/(0, 0)", "point 960 900", "wait 3");
		var daze = clause<combatclauseaddbane>();
		// The clause hits the primary target. After the Hero has reached (0, 0), it is made the
		// only bane clause of Slash.
		daze.BaneTargets = new[] { TargetTypes.Primarytarget };
		daze.banetoinflict = bane("Dazed");
		Object.FindObjectsOfType<combatattack>().First(a => a.name == "Slash").banelist = new combatclauseaddbane[] { daze };
		// the bane's own effect clauses fire as it lands: a spark at the attacker, who turns to its target
		var spark = clause<combatclauseattacksfx>(); spark.oparticle = new GameObject("Spark");
		((combatbane)daze.banetoinflict).clauselist = new combatclause[] { spark, clause<combatclauseattackanim>() };
		// Pointing at the Brute's cell builds the preview on the Brute's HUD, which names the bane
		// the hit would bring.
		string log = Run.more("point Grid/(1, 0)", "frames 2", "labels");
		Assert.Contains("Brute Combat/Combat Character Hud Canvas(Clone)/Preview Image/Attack Preview: Takes 18 damage \n Suffers Dazed", log);
		log = Run.more("click Grid/(1, 0)", "point 960 900", "wait 3");
		Assert.Equal("Dazed", sheet("Brute").banelist[0].sbanename);
		// The spark clause from Dazed's own clause list fired when Dazed landed, and its particle
		// was spawned.
		Assert.Contains("SUCCESS! THE CLAUSE SUBTYPE combatclauseattacksfx HAS FIRED!", log);
		Assert.NotNull(GameObject.Find("Spark(Clone)"));
	}

	[Fact]
	public void the_target_rules_answer_by_side_and_by_primary_target()
	{
		fight();
		var hero = sheet("Hero"); var ally = sheet("Ally"); var brute = sheet("Brute");
		// each rule, asked of (target, primary target, attacker) for: the primary foe, a foe that is not primary, an ally that is primary, the attacker's ally
		var cases = new[] { (brute, brute, hero), (brute, ally, hero), (ally, ally, hero), (ally, brute, hero) };
		// Calls a rule on every case, passing target, primary target and attacker in that order,
		// and returns the four answers.
		bool[] answers(System.Func<charactercombatsheet, charactercombatsheet, charactercombatsheet, bool> rule) => cases.Select(c => rule(c.Item1, c.Item2, c.Item3)).ToArray();
		var holder = new GameObject("Rules");
		// Answers follow the cases: primary foe, foe that is not primary, primary ally, attacker's
		// ally. So this rule allows every foe and the attacker's own ally, but not an ally that is
		// the primary target.
		Assert.Equal(new[] { true, false, false, true }, answers(holder.AddComponent<allfoescopbane>().sufferbane));
		Assert.Equal(new[] { true, true, true, true }, answers(holder.AddComponent<alltgtscopbanes>().sufferbane));
		Assert.Equal(new[] { true, false, false, false }, answers(holder.AddComponent<primaryfoecopsbane>().sufferbane));
		// This one answers true exactly when the target is the primary target, whatever side it is
		// on.
		Assert.Equal(new[] { true, false, true, false }, answers(holder.AddComponent<primarytgtcopsbane>().sufferbane));
		Assert.Equal(new[] { false, false, false, false }, answers(holder.AddComponent<sufferbanecheck>().sufferbane));
		Assert.Equal(new[] { true, true, false, false }, answers(holder.AddComponent<primarydmgdealtofoes>().primarydmg));
		Assert.Equal(new[] { true, true, true, true }, answers(holder.AddComponent<primrydmgdealtoall>().primarydmg));
		Assert.Equal(new[] { true, true, false, false }, answers(holder.AddComponent<secondarydmgdealtofoes>().secondarydmg));
		Assert.Equal(new[] { true, true, true, true }, answers(holder.AddComponent<secondarydmgdealtoall>().secondarydmg));
		Assert.Equal(new[] { false, false, true, false }, answers(holder.AddComponent<primryallygainsbuff>().getbuffed));
		Assert.Equal(new[] { false, false, false, false }, answers(holder.AddComponent<gainbuffcheck>().getbuffed));
		// a forced move's filters all hold, whatever entry comes last
		var push = clause<attackforcedmovement>();
		// checkclause takes target, attacker, primary target, which is not the order of the cases,
		// so this wrapper passes them on in the clause's order.
		bool pushes(charactercombatsheet t, charactercombatsheet p, charactercombatsheet a) => push.checkclause(ClauseTypes.ForcedMovement, t, a, p, Combatphase.Attackgo);
		push.FMTargets = new[] { TargetTypes.FoesOnly, TargetTypes.None };
		Assert.Equal(new[] { true, true, false, false }, answers(pushes));
		// A forced move with no target never applies.
		Assert.False(pushes(null, brute, hero));
		push.FMTargets = new[] { TargetTypes.NotPrimary };
		// NotPrimary allows the second and fourth cases, the only ones where target and primary
		// target differ.
		Assert.Equal(new[] { false, true, false, true }, answers(pushes));
	}

	[Fact]
	public void the_stealth_boost_clause_inflicts_its_boosted_bane_from_an_attacker_in_stealth()
	{
		fight();
		var sneak = clause<combatclauseaddbanestealthboost>();
		sneak.BaneTargets = new[] { TargetTypes.Primarytarget };
		sneak.banetoinflict = bane("Dazed");
		sneak.boostedbanetoinflict = bane("Stunned");
		var hero = sheet("Hero"); var brute = sheet("Brute"); var imp = sheet("Imp");
		// At aggro 0 the Hero is not in stealth, so only the plain bane, Dazed, can land.
		hero.iaggro = 0;
		// The Brute is the primary target here, so the clause applies; the Imp, asked with the
		// Brute as primary target, is not.
		Assert.True(sneak.checkclause(ClauseTypes.AddBane, brute, hero, brute, Combatphase.Attackgo));
		Assert.False(sneak.checkclause(ClauseTypes.AddBane, imp, hero, brute, Combatphase.Attackgo));
		hero.iaggro = 2;
		// At aggro 2 the Hero counts as in stealth, so the boosted Stunned lands too.
		sneak.checkclause(ClauseTypes.AddBane, brute, hero, brute, Combatphase.Attackgo);
		// Slot 0 always holds the newest bane, so Stunned sits above the Dazed from the first
		// call.
		Assert.Equal(new[] { "Stunned", "Dazed" }, brute.banelist.Take(2).Select(b => b.sbanename));
		Assert.Null(imp.banelist[0]);
	}

	[Fact]
	public void the_wild_berserker_clause_spends_a_boon_stack_for_its_bane()
	{
		fight();
		var dazed = bane("Dazed");
		var rage = CheckBaneTests.bane("Rage", 3, true);
		var wild = clause<combatclauseaddbanewildbeserker>();
		wild.BaneTargets = new[] { TargetTypes.Primarytarget };
		wild.wilderboonstacks = new banedata[] { rage }; wild.wilderbanepowerups = new banedata[] { dazed };
		var hero = sheet("Hero"); var brute = sheet("Brute");
		wild.checkclause(ClauseTypes.AddBane, brute, hero, brute, Combatphase.Attackgo);
		// While the Hero holds no Rage stack the clause has nothing to spend and gives no bane.
		Assert.Null(brute.banelist[0]);
		hero.copabane(rage, false);
		wild.checkclause(ClauseTypes.AddBane, brute, hero, brute, Combatphase.Attackgo);
		Assert.Equal("Dazed", brute.banelist[0].sbanename);
		// Landing Dazed used up the Hero's only Rage stack, so the Hero's slot 0 is empty again.
		Assert.Null(hero.banelist[0]);
	}

	[Fact]
	public void the_wild_druid_clause_steps_the_attackers_stack_down_once_per_bane()
	{
		fight();
		var dazed = bane("Dazed");
		var stacks = new banedata[] { CheckBaneTests.bane("Wild 1", 3, true), CheckBaneTests.bane("Wild 2", 3, true) };
		var druid = clause<combatclauseaddbanewilddruid>();
		druid.BaneTargets = new[] { TargetTypes.Primarytarget };
		druid.wilderboonstacks = stacks; druid.banetoinflict = dazed;
		var hero = sheet("Hero"); var brute = sheet("Brute");
		// The Hero starts on the second stack, Wild 2.
		hero.copabane(stacks[1], false);
		druid.checkclause(ClauseTypes.AddBane, brute, hero, brute, Combatphase.Attackgo);
		Assert.Equal("Dazed", brute.banelist[0].sbanename);
		// One bane cost one step down: Wild 2 became Wild 1.
		Assert.Equal("Wild 1", hero.banelist[0].sbanename);
		druid.checkclause(ClauseTypes.AddBane, brute, hero, brute, Combatphase.Attackgo);
		// The next bane steps Wild 1 down to nothing.
		Assert.Null(hero.banelist[0]);
		var before = brute.banelist.ToArray();
		druid.checkclause(ClauseTypes.AddBane, brute, hero, brute, Combatphase.Attackgo);
		// With no stack left, a third call changes nothing on the Brute.
		Assert.Equal(before, brute.banelist);
	}

	[Fact]
	public void the_void_sting_needs_the_attackers_sting_and_spends_it_while_order_from_chaos_always_lands()
	{
		fight();
		var dazed = bane("Dazed");
		var sting = CheckBaneTests.bane("Sting", 3, true);
		var voidsting = clause<combatclauseaddphasebladevoidsting>();
		voidsting.BaneTargets = new[] { TargetTypes.Primarytarget };
		voidsting.banetocheckfor = sting; voidsting.banetoinflict = dazed;
		var hero = sheet("Hero"); var brute = sheet("Brute"); var imp = sheet("Imp");
		voidsting.checkclause(ClauseTypes.AddBane, brute, hero, brute, Combatphase.Attackgo);
		// Without Sting on the attacker, the void sting gives no bane.
		Assert.Null(brute.banelist[0]);
		hero.copabane(sting, false);
		voidsting.checkclause(ClauseTypes.AddBane, brute, hero, brute, Combatphase.Attackgo);
		Assert.Equal("Dazed", brute.banelist[0].sbanename);
		// Landing Dazed spent the Hero's Sting.
		Assert.Null(hero.banelist[0]);
		var order = clause<combatclauseorderfromchaos>();
		order.BaneTargets = new[] { TargetTypes.Primarytarget };
		order.banetoinflict = dazed;
		// Order from chaos needs no held bane, so it lands even on the Imp, here both target and
		// primary target.
		order.checkclause(ClauseTypes.AddBane, imp, hero, imp, Combatphase.Attackgo);
		Assert.Equal("Dazed", imp.banelist[0].sbanename);
	}

	[Fact]
	public void the_ranger_clause_gives_the_hunting_boon_on_a_target_already_marked()
	{
		fight();
		var dazed = bane("Dazed");
		var hunting = CheckBaneTests.bane("Hunting", 2, true);
		var ranger = clause<combatclauserangerbaneandboon>();
		ranger.BaneTargets = new[] { TargetTypes.Primarytarget };
		ranger.banetoinflict = dazed; ranger.boostedbanetoinflict = dazed; ranger.huntingboon = hunting;
		var hero = sheet("Hero"); var brute = sheet("Brute");
		ranger.checkclause(ClauseTypes.AddBane, brute, hero, brute, Combatphase.Attackgo);
		// The first hit only marks the Brute with Dazed, and the Hero gains no boon yet.
		Assert.Equal("Dazed", brute.banelist[0].sbanename);
		Assert.Null(hero.banelist[0]);
		ranger.checkclause(ClauseTypes.AddBane, brute, hero, brute, Combatphase.Attackgo);
		// The Brute already holds the mark, so the second hit gives the Hunting boon to the Hero.
		Assert.Equal("Hunting", hero.banelist[0].sbanename);
	}

	[Fact]
	public void a_modaccuracy_bane_lowers_accuracy_until_it_is_removed()
	{
		fight();
		var hero = sheet("Hero");
		var dazed = bane("Dazed");
		int before = hero.iaccuracy;
		hero.copabane(dazed, false);
		// The scene's Dazed asset lowers accuracy by exactly 3.
		Assert.Equal(before - 3, hero.iaccuracy);
		Assert.Equal(dazed, hero.banelist[0]);
		hero.combatscript.banemanagerscript.removebane(hero, 0, dazed);
		Assert.Equal(before, hero.iaccuracy);
	}

	[Fact]
	public void a_ladder_move_climbs_and_lands_the_hero_on_the_top_cell()
	{
		string log = Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3", "click Grid/(-3, 3)", "point 960 900", "wait 5");
		var hero = SceneLoader.find("Hero Combat").GetComponent<charactercombatmovement>();
		// (-3, 3) is reached by climbing a ladder, and the climb logs its animation number.
		Assert.Contains("LADDERUP SETTING ANIMATION TO: 40", log);
		Assert.Equal(SceneLoader.find("Grid/(-3, 3)").GetComponent<gridcellscript>(), hero.homegrid);
		// The top cell stands 2 units up, checked to two decimal places.
		Assert.Equal(2f, hero.transform.position.y, 2);
		// The skip flag used on the climb is cleared once the Hero lands.
		Assert.False(hero.bladderskip);
	}
}

public class DialogueConditionTests
{
	[Fact]
	public void testclass_offers_only_the_responses_of_the_active_pcs_style_or_class()
	{
		Run.scene("combat.json", "send U1 ttstart", "frames 1");
		var log = new System.IO.StringWriter();
		// Debug output goes to a StringWriter for the conversation only, so the checks read only
		// its lines.
		Debug.output = log;
		PixelCrushers.DialogueSystem.DialogueManager.StartConversation("Muster", GameObject.Find("Hero").transform, null);
		// Console output is restored straight away, so the rest of the run logs as usual.
		Debug.output = System.Console.Out;
		Assert.Contains("Captain: What is your trade?", log.ToString());
		Assert.Contains("1. I fight with a blade.", log.ToString());
		// The Hero's class fights with a blade, so the ranged answer is not offered.
		Assert.DoesNotContain("I shoot from afar.", log.ToString());
		Assert.True(PixelCrushers.DialogueSystem.QuestLog.IsQuestTrackingEnabled("Defeat the Tyrant"));
	}
}

public class GearPanelTests
{
	[Fact]
	public void dragging_gear_from_the_panel_onto_the_slots_equips_it()
	{
		// The two class toggles and the accept choose the Hero's class, which opens the gear
		// panel.
		Run.scene("combat.json", "frames 2", "send U1 clickclasstoggle 1", "send U1 clickclasstoggle 5", "send U1 cliackacceptclass", "frames 1");
		var hero = GameObject.Find("Hero Info").GetComponent<basecharacterinfo>();
		Assert.Equal("Fists", hero.wargear1.swargearname);
		// Accept Gear is not shown until gear has been equipped.
		Assert.False(GameObject.Find("Gear Panel/Accept Gear"));
		// Each drag names the object dragged and then the object it is dropped on: two items go to
		// the right hand and one to the armour slot.
		Run.more("drag Gear Panel/Draggable Inventory Panel 2 Gear Panel/Equipment Slot Right Hand/Image",
			"drag Gear Panel/Draggable Inventory Panel 3 Gear Panel/Equipment Slot Right Hand/Image",
			"drag Gear Panel/Draggable Inventory Panel 2 Gear Panel/Equipment Slot Armor/Image");
		// Two drags went to the right hand, and the Axe is what the Hero holds at the end.
		Assert.Equal("Axe", hero.wargear1.swargearname);
		Assert.Equal("Leathers", hero.currentarmor.sname);
		Assert.True(GameObject.Find("Gear Panel/Accept Gear"));
		// Exactly one weapon model is shown on the exploration Hero, so the model of the item that
		// was replaced is gone.
		Assert.Equal(new[] { "Axe Model(Clone)" }, GameObject.Find("Hero").GetComponent<weaponpoints>().wargearmodels.Select(m => m.name));
	}
}

/// <summary>The rules the fight rests on: crits, bane countdowns, move and altitude types.</summary>
public class CombatRulesTests
{
	static combatmaster master => GameObject.Find("C1 Combat Master").GetComponent<combatmaster>();
	static charactercombatsheet sheet(string name) => SceneLoader.find(name + " Combat").GetComponent<charactercombatsheet>();
	static gridcellscript cell(int x, int y) => SceneLoader.find($"Grid/({x}, {y})").GetComponent<gridcellscript>();
	/// <summary>
	/// The usual opening: start combat and walk the Hero to (0, 0), next to the Brute on (1, 0).
	/// </summary>
	static string[] begin = { "frames 2", "click Start Combat", "frames 3", "click Grid/(0, 0)", "point 960 900", "wait 3" };

	[Fact]
	public void a_push_reaches_its_range_less_resist_but_at_least_one_cell()
	{
		Run.scene("combat.json", begin);
		string log = Run.more("click C1 Combat Master/Attack Button 1", "point Grid/(1, 0)", "frames 2", "labels");
		// Push Two has a range of 2, and the Brute does not yet resist pushes.
		Assert.Contains("Pushed up to 2 (see path)", log);
		// A resist of 4 would take the range below zero, but the push still reaches one cell.
		SceneLoader.find("Brute Combat").GetComponent<charactercombatsheet>().ipushresist = 4;
		// Pointing at (0, 1) and back at (1, 0) makes the preview be built again with the new
		// resist.
		Assert.Contains("Pushed up to 1 (see path)", Run.more("point Grid/(0, 1)", "frames 1", "point Grid/(1, 0)", "frames 2", "labels"));
	}

	[Fact]
	public void a_lunge_adds_a_crit_of_accuracy_over_defence_times_factor_times_damage()
	{
		Run.scene("combat.json", begin);
		string log = Run.more("click C1 Combat Master/Attack Button 4", "point Grid/(1, 0)", "frames 2", "labels");
		// accuracy 5 + level 5 against melee defence 0 + level 5: (10 - 5) * 1 * 4 = 20 on top of 4
		Assert.Contains("Brute Combat/Combat Character Hud Canvas(Clone)/Preview Image/Attack Preview: Takes 24 damage", log);
		Run.more("click Grid/(1, 0)", "point 960 900", "wait 3");
		// The Brute starts on 30 hit points and takes the whole previewed 24, leaving 6.
		Assert.Equal(30 - 24, sheet("Brute").ihitpoints);
	}

	[Fact]
	public void turnover_counts_down_the_bane_that_slides_into_an_expired_ones_slot()
	{
		Run.scene("combat.json", begin);
		var hero = sheet("Hero");
		var banes = Object.FindObjectsOfType<combatbane>();
		hero.copabane(banes.First(b => b.sbanename == "Dazed"), false);
		hero.copabane(banes.First(b => b.sbanename == "Stunned"), false);
		// Stunned was added last, so it sits in slot 0 above Dazed.
		Assert.Equal("Stunned", hero.banelist[0].sbanename);
		Run.more("click C1 Combat Master/Over Button", "frames 3");
		// Stunned ran out at the turn end, and Dazed slid down from slot 1 into slot 0.
		Assert.Equal("Dazed", hero.banelist[0].sbanename);
		Assert.Null(hero.banelist[1]);
		// Dazed is counted down in its new slot, so its duration there is 1.
		Assert.Equal(1, hero.ibanedurations[0]);
	}

	[Fact]
	public void altitude_and_barrier_rules_pick_the_move_type()
	{
		Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3");
		var moves = master.movemanagerscript;
		// A drop from height 3 to 1 is DropTwo and a climb from 0 to 1.5 is RiseOne, while a rise
		// of 0.5 keeps the cell's own type.
		Assert.Equal(Gridtypes.DropTwo, moves.altitudecheck(3, 1, Gridtypes.Open));
		Assert.Equal(Gridtypes.RiseOne, moves.altitudecheck(0, 1.5f, Gridtypes.Open));
		Assert.Equal(Gridtypes.Open, moves.altitudecheck(0, 0.5f, Gridtypes.Open));
		Assert.True(moves.continuevalue(cell(-2, 0), cell(-1, 0)));
		cell(-1, 0).gridtype = Gridtypes.Door;
		// Once (-1, 0) is a door, the step from (-2, 0) into it is no longer a plain continuation.
		Assert.False(moves.continuevalue(cell(-2, 0), cell(-1, 0)));
	}
}

public class WholeFightTests
{
	[Fact]
	public void two_pcs_beat_two_foes_from_the_start_click_to_endcombat()
	{
		// fight.txt lies in the scenes folder next to the test binaries. Its lines are the
		// commands of a whole fight.
		var commands = System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppContext.BaseDirectory, "scenes", "fight.txt"));
		string log = Run.scene("combat.json", commands);
		// The turn order of the fight, with the barks and the end of combat in between.
		string[] order = { "it's Hero Combat", "it's Brute Combat", "Bark Brute Combat", "it's Ally Combat", "it's Imp Combat", "Bark Imp Combat: Hee hee!",
			"it's Hero Combat", "it's Ally Combat", "NPCS ALL DEAD!!", "ending combat" };
		int at = 0;
		foreach (var step in order)
		{
			int next = log.IndexOf(step, at);
			Assert.True(next >= 0, step + " missing after " + at);
			// Each step is searched for only after the end of the one before, so a step found too
			// early in the log still fails.
			at = next + step.Length;
		}
		Assert.DoesNotContain("Error:", log);
		// After endcombat the InCombat Lua variable is false again.
		Assert.False(PixelCrushers.DialogueSystem.DialogueLua.GetVariable("InCombat").AsBool);
		// the start button's second click starts the second fight, on its own specs
		log = Run.more("click Start Combat", "frames 3");
		// The same button now starts the second fight, with its own start specs.
		Assert.Contains("ENTERING SECOND COMBAT", log);
		Assert.Equal("(2, 1)", SceneLoader.find("Goblin Combat").GetComponent<charactercombatmovement>().homegrid.name);
		Assert.Contains("event 'Next PC' from 'Initiative' to 'PC Start'", log);
	}

	[Fact]
	public void a_pc_who_fell_stands_and_acts_in_the_next_fight()
	{
		Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3");
		// With 100 primary damage any Slash fells its target at once.
		Object.FindObjectsOfType<combatattack>().First(a => a.name == "Slash").iprimarydmg = 100;
		// the Hero fells the Brute, the Imp fells the Hero, the Ally fells the Imp
		string log = Run.more("click Grid/(0, 0)", "point 960 900", "wait 3", "click Grid/(1, 0)", "point 960 900", "wait 6",
			"click C1 Combat Master/Over Button", "frames 2", "click C1 Combat Master/Over Button", "wait 8",
			"click Grid/(-1, 1)", "point 960 900", "wait 3", "click Grid/(0, 1)", "point 960 900", "wait 8");
		Assert.Contains("ending combat", log);
		var hero = SceneLoader.find("Hero Combat");
		// The Hero fell and the fight still ended, since the Ally finished the Imp.
		Assert.True(hero.GetComponent<charactercombatsheet>().bisdead);
		log = Run.more("click Start Combat", "frames 3", "click Grid/(0, 0)", "point 960 900", "wait 5");
		Assert.Contains("new character acting!! it's Hero Combat", log);
		// The next fight brings the fallen Hero back, standing and able to act.
		Assert.False(hero.GetComponent<charactercombatsheet>().bisdead);
		Assert.Equal("(0, 0)", hero.GetComponent<charactercombatmovement>().homegrid.name);
	}
}

public class AoeShapeTests
{
	/// <summary>
	/// Makes a new shape asset and asks it for its cells from attacker (ax, ay) toward target (tx,
	/// ty). The points are sorted as strings so the result can be compared without caring about
	/// their order.
	/// </summary>
	static string cells<T>(int ax, int ay, int tx, int ty) where T : combataoe =>
		string.Join(" ", ScriptableObject.CreateInstance<T>().aoe(GameObject.Find("Grid").GetComponent<combatgridmain>(), 3, new Gamelogic.Grids.PointyHexPoint(ax, ay), new Gamelogic.Grids.PointyHexPoint(tx, ty), true)
			.Select(p => p.ToString()).OrderBy(p => p));

	[Fact]
	public void each_area_shape_covers_its_cells_within_line_of_effect()
	{
		Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3");
		// The six neighbours of (0, 0).
		string ring1 = "(-1, 0) (-1, 1) (0, -1) (0, 1) (1, -1) (1, 0)";
		Assert.Equal(ring1, cells<aoering1>(0, 0, -1, 0));
		// A seven-cell wall aimed from (0, 0) at (-1, 0) gives the same six cells.
		Assert.Equal(ring1, cells<aoewall7>(0, 0, -1, 0));
		// The five-cell wall leaves out (1, 0), the neighbour opposite the target (-1, 0).
		Assert.Equal("(-1, 0) (-1, 1) (0, -1) (0, 1) (1, -1)", cells<aoewall5>(0, 0, -1, 0));
		Assert.Equal("(-1, -1) (-1, 0) (-1, 1) (-2, 0) (-2, 1) (0, -1) (0, 0)", cells<aoeburstonetargetranged>(0, 0, -1, 0));
		// two rings round the attacker, less the wall at (2, -1)
		Assert.Equal(17, cells<aoering2>(0, 0, -1, 0).Split(") (").Length);
		// Two rings round (0, 0) have 6 + 12 = 18 cells. The wall at (2, -1) is dropped, which
		// leaves the 17 counted above.
		Assert.DoesNotContain("(2, -1)", cells<aoering2>(0, 0, -1, 0));
		// the close blast starts one cell past the target and spares the attacker
		Assert.Equal("(-1, -1) (-1, -2) (-1, 0) (-1, 1) (-2, -1) (-2, 0) (-2, 1) (-2, 2) (-3, 0) (-3, 1) (-3, 2) (0, -1) (0, -2)", cells<aoecloseblast2>(0, 0, -1, 0));
		// nothing behind the wall is reached
		string pastwall = cells<aoering2>(1, -1, 1, 0);
		// From (1, -1) the wall at (2, -1) blocks itself and the cells (3, -2) and (3, -3) two
		// steps out behind it.
		Assert.DoesNotContain("(2, -1)", pastwall);
		Assert.DoesNotContain("(3, -2)", pastwall);
		Assert.DoesNotContain("(3, -3)", pastwall);
	}
}

public class CheckBaneTests
{
	/// <summary>
	/// Makes an unsaved bane asset, with the given clauses as its clause list. The name is how
	/// held() and the tests find it again.
	/// </summary>
	internal static combatbane bane(string name, int duration = 2, bool boon = false, params combatclause[] clauses)
	{
		var b = ScriptableObject.CreateInstance<combatbane>();
		b.sbanename = name; b.iduration = duration; b.bisBoon = boon; b.clauselist = clauses;
		return b;
	}
	/// <summary>
	/// The names in the first five slots, newest first, with empty slots left out.
	/// </summary>
	static string[] held(charactercombatsheet c) => c.banelist.Take(5).Where(b => b).Select(b => b.sbanename).ToArray();
	/// <summary>
	/// Finds the held bane asset with this name, as needed when another bane must refer to it.
	/// </summary>
	static banedata held(charactercombatsheet c, string name) => c.banelist.First(b => b && b.sbanename == name);

	[Fact]
	public void checkbane_resists_upgrades_replaces_and_keeps_five_slots()
	{
		Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3");
		var hero = SceneLoader.find("Hero Combat").GetComponent<charactercombatsheet>();
		var banes = Object.FindObjectsOfType<combatbane>();
		combatbane dazed = banes.First(b => b.sbanename == "Dazed"), stunned = banes.First(b => b.sbanename == "Stunned");
		hero.copabane(stunned, false);
		hero.copabane(dazed, false);
		// Dazed, offered while the Hero holds Stunned, is not added.
		Assert.Equal(new[] { "Stunned" }, held(hero));
		combatbane reeling = bane("Reeling"), staggered = bane("Staggered"), calm = bane("Calm");
		reeling.upgradingbanes.Add(stunned); reeling.upgradebanes.Add(staggered);
		hero.copabane(reeling, false);
		// The Hero holds Stunned, which is in Reeling's upgrading list, so Staggered goes in
		// instead of Reeling and Stunned stays.
		Assert.Equal(new[] { "Staggered", "Stunned" }, held(hero));
		calm.removedbanes.Add(staggered);
		hero.copabane(calm, false);
		// Calm removes Staggered and takes the free top slot.
		Assert.Equal(new[] { "Calm", "Stunned" }, held(hero));
		foreach (var name in new[] { "A", "B", "C", "D" }) hero.copabane(bane(name), false);
		// Four more banes fill the five slots, newest first, and push Stunned out.
		Assert.Equal(new[] { "D", "C", "B", "A", "Calm" }, held(hero));
		// a resistant bane in a later slot blocks a removal in an earlier one
		var blocked = bane("E"); blocked.removedbanes.Add(held(hero, "C")); blocked.resistantbanes.Add(held(hero, "A"));
		// A is among E's resistant banes and is held, so E can't land: C is not removed and E is
		// not added.
		hero.copabane(blocked, false);
		Assert.Equal(new[] { "D", "C", "B", "A", "Calm" }, held(hero));
		// the bane after a removed one is still checked for its upgrade
		var surge = bane("F"); surge.removedbanes.Add(held(hero, "D")); surge.upgradingbanes.Add(held(hero, "C")); surge.upgradebanes.Add(bane("G"));
		// F removes D, and since C is held F becomes G, which takes the top slot.
		hero.copabane(surge, false);
		Assert.Equal(new[] { "G", "C", "B", "A", "Calm" }, held(hero));
		// a bane the fighter does not hold is not taken off the counts
		hero.combatscript.banemanagerscript.removebane(hero, 9, bane("H"));
		// The Hero holds no H, so the bane count stays at 5.
		Assert.Equal(5, hero.ibanecount);
	}
}

public class ZoneTests
{
	[Fact]
	public void a_zone_attack_marks_its_cells_for_its_duration_and_takes_its_particle_when_it_ends()
	{
		Run.scene("combat.json", "frames 2");
		GameObject.Find("C1 Combat Master").GetComponent<combatmaster>().izonemastercount = 10; // ten zones made in earlier fights
		// Attack Button 5 is the fire pit, aimed at the Brute's cell (1, 0).
		Run.more("click Start Combat", "frames 3", "click Grid/(0, 0)", "point 960 900", "wait 3",
			"click C1 Combat Master/Attack Button 5", "click Grid/(1, 0)", "point 960 900", "wait 4");
		var cell = SceneLoader.find("Grid/(1, 0)").GetComponent<gridcellscript>();
		Assert.Equal(Gridtypes.OpenZonePC, cell.gridtype);
		// The zone covers (1, 0) and the next cell along, (2, 0).
		Assert.Equal(Gridtypes.OpenZonePC, SceneLoader.find("Grid/(2, 0)").GetComponent<gridcellscript>().gridtype);
		Assert.NotNull(GameObject.Find("Flame(Clone)"));
		// a duration of 1 outlasts its maker's first turn end and goes at the second
		Run.more("click C1 Combat Master/Over Button", "click C1 Combat Master/Over Button", "wait 6");
		// After the maker's first turn end the zone is still on the cell.
		Assert.NotNull(cell.zonemaster);
		Run.more("click C1 Combat Master/Over Button", "click C1 Combat Master/Over Button", "wait 3");
		Assert.Null(cell.zonemaster);
		Assert.NotEqual(Gridtypes.OpenZonePC, cell.gridtype);
		// When the zone ends the cell loses its zone type, and the Flame copy is removed.
		Assert.Null(GameObject.Find("Flame(Clone)"));
	}
}

public class ObjectiveTests
{
	[Fact]
	public void a_kill_objective_fires_its_alert_events_and_quest_once()
	{
		Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3", "click Grid/(0, 0)", "point 960 900", "wait 3");
		Assert.False(GameObject.Find("Bounty Banner").GetComponent<Animator>().GetBool("Go"));
		// The 20 points of flat damage leave the Brute 30 - 20 = 10, so the lunge's 24 fells it.
		string log = Run.more("send Brute Combat flatdmg 20", "click C1 Combat Master/Attack Button 4", "click Grid/(1, 0)", "point 960 900", "wait 3");
		Assert.Contains("Alert: The brute is down!", log);
		Assert.Contains("Quest tracker: Defeat the Tyrant (success)", log);
		Assert.Equal(PixelCrushers.DialogueSystem.QuestState.Success, PixelCrushers.DialogueSystem.QuestLog.GetQuestState("Defeat the Tyrant"));
		Assert.True(GameObject.Find("Bounty Banner").GetComponent<Animator>().GetBool("Go"));
		// Firing the objective a second time sends no alert, so it fires only once.
		Assert.DoesNotContain("Alert:", Run.more("send Brute Bounty objectivego"));
	}

	[Fact]
	public void an_arrive_objective_fires_when_a_pc_reaches_its_cell_then_the_move_goes_on()
	{
		Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3");
		var chest = new GameObject("Chest").AddComponent<combatobjective>();
		// An empty quest list means this objective updates no quest. Action 80 is its own setting.
		chest.AlertToSend = "The chest is open!"; chest.ipcaction = 80; chest.QuestTitles = new string[0];
		chest.gameObject.SetActive(true);
		SceneLoader.find("Grid/(-1, -1)").GetComponent<gridcellscript>().hexobjective = chest;
		// The path from (-2, 0) to (0, -2) crosses (-1, -1), which holds the chest objective.
		string log = Run.more("click Grid/(0, -2)", "point 960 900", "wait 4");
		Assert.Contains("Alert: The chest is open!", log);
		// The alert did not stop the walk: the Hero still ends on (0, -2).
		Assert.Equal("(0, -2)", SceneLoader.find("Hero Combat").GetComponent<charactercombatmovement>().homegrid.name);
	}

	[Fact]
	public void a_kill_objectives_events_change_the_imps_booster_and_escape_point_bane_it_and_spawn_their_effect()
	{
		Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3", "click Grid/(0, 0)", "point 960 900", "wait 3");
		var imp = SceneLoader.find("Imp Combat");
		// The escape point is the cell the Imp runs to when the flee event sets its threshold.
		imp.AddComponent<AIcombattactics>().escapepoint = SceneLoader.find("Grid/(3, 0)").GetComponent<gridcellscript>();
		var change = imp.AddComponent<objectivechangebooster>(); change.newbooster = ScriptableObject.CreateInstance<combatbooster>();
		var flee = imp.AddComponent<objectiveflee>(); flee.NewThreshhold = 100;
		var daze = ScriptableObject.CreateInstance<combatclauseaddbane>();
		daze.phases = new[] { Combatphase.Any }; daze.thisclausestype = new[] { ClauseTypes.Any };
		daze.banetoinflict = Object.FindObjectsOfType<combatbane>().First(b => b.sbanename == "Dazed");
		var bane = imp.AddComponent<objectiveinflictbane>(); bane.thisbaneclause = daze;
		var fx = imp.AddComponent<oeparticlefx>(); fx.eventparticlefx = new GameObject("Panic");
		var objective = SceneLoader.find("Brute Bounty").GetComponent<combatobjective>();
		// The four new events are added after the bounty's own, so the Brute's death fires all of
		// them.
		objective.objectiveevents = objective.objectiveevents.Concat(new objectiveevent[] { change, flee, bane, fx }).ToArray();
		Run.more("send Brute Combat flatdmg 20", "click C1 Combat Master/Attack Button 4", "click Grid/(1, 0)", "point 960 900", "wait 3");
		var sheet = imp.GetComponent<charactercombatsheet>();
		// The change event put the new booster in the Imp's first booster slot.
		Assert.Equal(change.newbooster, sheet.boosters[0]);
		Assert.Equal("Dazed", sheet.banelist[0].sbanename);
		// with its escape point above its hit points the Imp runs for its escape point on its turn
		Run.more("click C1 Combat Master/Over Button", "click C1 Combat Master/Over Button", "wait 8");
		Assert.Equal(SceneLoader.find("Grid/(3, 0)").GetComponent<gridcellscript>(), imp.GetComponent<charactercombatmovement>().homegrid);
		Assert.NotNull(GameObject.Find("Panic(Clone)"));
	}
}

public class BoosterTests
{
	[Fact]
	public void a_booster_adds_its_damage_and_its_style_change_reaches_the_animator()
	{
		// findcombobooster, sent before combat, gives the Hero Spear Stance, and Booster Button 2
		// picks it in the fight.
		string log = Run.scene("combat.json", "frames 2", "send Hero Info findcombobooster", "click Start Combat", "frames 3", "click Grid/(0, 0)", "point 960 900", "wait 3",
			"click C1 Combat Master/Booster Button 2", "click C1 Combat Master/Attack Button 4", "point Grid/(1, 0)", "frames 2", "labels");
		// the lunge's 4 and the stance's 3, with the crit (10 - 5) * 1 * 7
		Assert.Contains("Attack Preview: Takes 42 damage", log);
		// Damage 4 + 3 = 7 and crit 5 * 1 * 7 = 35 make up the 42.
		var hero = SceneLoader.find("Hero Combat");
		Assert.Equal(WeaponStyles.Spear, hero.GetComponent<charactercombatsheet>().FightingStyle);
		// Picking the stance sets the Hero's fighting style to Spear, and the Animator gets the
		// matching flag.
		Assert.True(hero.GetComponent<Animator>().GetBool("spearwarrior"));
	}

	[Fact]
	public void a_boosters_accuracy_and_stealth_crit_raise_the_damage_and_its_bonus_move_follows_the_attack()
	{
		Run.scene("combat.json", "frames 2", "send Hero Info findcombobooster", "click Start Combat", "frames 3", "click Grid/(0, 0)", "point 960 900", "wait 3");
		var stance = Object.FindObjectsOfType<combatbooster>().First(b => b.name == "Spear Stance");
		stance.iaccuracy = 2;
		stance.bonuscritfromstealth = 1;
		stance.attackmove = Object.FindObjectsOfType<combatmove>().First(m => m.name == "Stride");
		// Aggro 3 puts the Hero in stealth, which the stance's stealth crit bonus needs.
		SceneLoader.find("Hero Combat").GetComponent<charactercombatsheet>().iaggro = 3;
		string log = Run.more("click C1 Combat Master/Booster Button 2", "click C1 Combat Master/Attack Button 4", "point Grid/(1, 0)", "frames 2", "labels");
		// 4 + 3 damage, with the crit (10 + 2 - 5) * (1 + 3 * 1) * 7
		Assert.Contains("Attack Preview: Takes 203 damage", log);
		// Damage 4 + 3 = 7, plus crit 7 * 4 * 7 = 196, gives 203.
		log = Run.more("click Grid/(1, 0)", "point 960 900", "wait 3");
		// The stance's attack move gives a bonus move once the attack is done.
		Assert.Contains("event 'PC Bonus Move'", log);
		Run.more("click Grid/(-1, 0)", "point 960 900", "wait 3");
		// The bonus move is a Stride, so the Hero can walk back to (-1, 0).
		Assert.Equal("(-1, 0)", SceneLoader.find("Hero Combat").GetComponent<charactercombatmovement>().homegrid.name);
	}
}

/// <summary>Cells in a fight: doors, fragile zone cells and traps on the mover's path.</summary>
public class CombatCellTests
{
	static gridcellscript cell(int x, int y) => SceneLoader.find($"Grid/({x}, {y})").GetComponent<gridcellscript>();
	static combatmove stride => Object.FindObjectsOfType<combatmove>().First(m => m.name == "Stride");
	/// <summary>
	/// Appends a step to Stride that tells how it crosses one grid type: with which animation and
	/// by which kind of move.
	/// </summary>
	static void addstep(Gridtypes type, int ianimation, Movetypes kind)
	{
		var step = ScriptableObject.CreateInstance<gridtypemoves>();
		step.Gridtype = type;
		step.Animation = ianimation;
		step.MoveType = kind;
		stride.Grid_Type_Moves = stride.Grid_Type_Moves.Append(step).ToArray();
	}

	[Fact]
	public void a_move_into_a_door_breaches_it_and_the_door_swings_open_and_stops_blocking()
	{
		Run.scene("combat.json", "frames 2");
		// A Skip step for doors, with animation 50, lets Stride go through the door cell. The
		// speed of 6 is set before combat starts.
		addstep(Gridtypes.Door, 50, Movetypes.Skip);
		stride.ispeed = 6;
		string log = Run.more("click Start Combat", "frames 3");
		// the click lands on the cell in front of the door leaf, which stands on the cell's pivot
		var step = Camera.main.WorldToScreenPoint(cell(3, -3).transform.position + new Vector3(0, 0.05f, -0.35f));
		// A plain click acts where the pointer already is, here just in front of the door leaf.
		log += Run.more($"point {step.x} {step.y}", "click", "point 960 900", "wait 4");
		Assert.Contains("Opening a gate on this cell: (3, -3)", log);
		Assert.Equal(cell(3, -3), SceneLoader.find("Hero Combat").GetComponent<charactercombatmovement>().homegrid);
		// The open door's leaf no longer has an enabled collider, so it stops blocking clicks and
		// rays.
		Assert.False(SceneLoader.find("Grid/(3, -3)/Door Leaf").GetComponent<BoxCollider>().enabled);
		Assert.True(SceneLoader.find("Grid/(3, -3)/Door Leaf").GetComponent<Animator>().GetBool("gateopen"));
	}

	[Fact]
	public void a_fighter_crossing_a_fragile_zone_cell_takes_its_bane_and_breaks_that_cell_only()
	{
		// the Hero's fire pit leaves zone cells on (1, 0) and (2, 0); the Ally's shove makes the Brute flee across them
		Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3", "click Grid/(0, 0)", "point 960 900", "wait 3",
			"click C1 Combat Master/Attack Button 5", "click Grid/(1, 0)", "point 960 900", "wait 8");
		var zone = Object.FindObjectsOfType<combatzonescript>().First(z => z.name == "Fire Pit Zone");
		// The zone's cells are made fragile, and its only clause gives Dazed during the zone
		// phase.
		zone.bcellfragile = true;
		var burn = ScriptableObject.CreateInstance<combatclauseaddbane>();
		burn.phases = new[] { Combatphase.Zone }; burn.thisclausestype = new[] { ClauseTypes.AddBane };
		burn.banetoinflict = Object.FindObjectsOfType<combatbane>().First(b => b.sbanename == "Dazed");
		zone.clauselist = new combatclause[] { burn };
		var shove = Object.FindObjectsOfType<attackforcedmovement>().First(f => f.name == "Push Two");
		shove.fmovetype = ForcedMoveTypes.Flee;
		shove.iFManim = 70;
		Run.more("click C1 Combat Master/Over Button", "frames 2", "click C1 Combat Master/Attack Button 1", "click Grid/(1, 0)", "point 960 900", "wait 2");
		var brute = SceneLoader.find("Brute Combat");
		// Fleeing from (1, 0) to (3, 0), the Brute crosses the zone cell (2, 0) and stops beyond
		// it.
		Assert.Equal(cell(3, 0), brute.GetComponent<charactercombatmovement>().homegrid);
		Assert.Equal("Dazed", brute.GetComponent<charactercombatsheet>().banelist[0].sbanename);
		// Crossing broke only the fragile cell it was on, (2, 0); the first zone cell, (1, 0),
		// keeps its zone.
		Assert.Null(cell(2, 0).zonemaster);
		Assert.NotNull(cell(1, 0).zonemaster);
	}

	[Fact]
	public void a_trap_on_the_path_springs_on_a_plain_run_jams_for_a_move_that_trashes_traps_and_is_leapt_by_one_that_resists()
	{
		Run.scene("combat.json", "frames 2");
		// A plain Run step over traps, with animation 207, sets off the trap on (3, -1).
		addstep(Gridtypes.Trap, 207, Movetypes.Run);
		stride.ispeed = 6;
		string log = Run.more("click Start Combat", "frames 3", "click Grid/(3, -1)", "point 960 900", "wait 4");
		Assert.Contains("FIRING SPRINGTRAPGO ON THIS TILE: (3, -1)", log);
		Assert.True(SceneLoader.find("Grid/(3, -1)/Trap Jaws").GetComponent<Animator>().GetBool("Sprung"));
		Assert.Contains("checking zone damage bane for this zone: Trap Zone", log);
		// A sprung trap leaves the cell a Trap.
		Assert.Equal(Gridtypes.Trap, cell(3, -1).gridtype);

		// a move that resists and trashes traps (slot 0 of those lists is never read) jams it and clears the cell
		Run.scene("combat.json", "frames 2");
		// The same run again, but now the move resists traps and trashes them.
		addstep(Gridtypes.Trap, 61, Movetypes.Run);
		stride.ispeed = 6;
		stride.reactiongrids = new[] { Gridtypes.Nil, Gridtypes.Trap };
		stride.resistgrid = new[] { false, true };
		stride.btrashgrid = new[] { false, true };
		log = Run.more("click Start Combat", "frames 3", "click Grid/(3, -1)", "point 960 900", "wait 4");
		Assert.Contains("FIRING TRAPJAM ON THIS TILE: (3, -1)", log);
		Assert.True(SceneLoader.find("Grid/(3, -1)").GetComponent<Trapfire>().btrapjammed);
		Assert.DoesNotContain("checking zone damage bane", log);
		// Jamming the trap took the zone off the cell, so no zone damage was checked.
		Assert.Null(cell(3, -1).hexzone);

		// a move that only resists traps leaps over one and springs it behind
		Run.scene("combat.json", "frames 2");
		// A Skip step with animation 62 and speed 8 carries the Hero over (3, -1) to (3, 0).
		addstep(Gridtypes.Trap, 62, Movetypes.Skip);
		stride.ispeed = 8;
		stride.reactiongrids = new[] { Gridtypes.Nil, Gridtypes.Trap };
		stride.resistgrid = new[] { false, true };
		log = Run.more("click Start Combat", "frames 3", "click Grid/(3, 0)", "point 960 900", "wait 5");
		Assert.Contains("FIRING TRAPDODGE ON THIS TILE: (3, -1)", log);
		Assert.Equal(cell(3, 0), SceneLoader.find("Hero Combat").GetComponent<charactercombatmovement>().homegrid);
	}
}
