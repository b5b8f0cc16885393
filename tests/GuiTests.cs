/*
 * Checks the combat and exploration GUI: bane icons and their info window, the phase button, PC
 * selection, hover HUDs, small buttons and HUD construction. A last class covers the combat HUD's
 * counters and its hit-point slider. Most tests begin with fight, which waits two frames, clicks
 * Start Combat and runs three more. sheet reaches a fighter's combat copy by appending " Combat"
 * to its name, so sheet("Hero") finds Hero Combat.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Windows, selection panels, HUDs and small buttons around a fight (tests/scenes/combat.json).</summary>
public class GuiTests
{
	static charactercombatsheet sheet(string name) => SceneLoader.find(name + " Combat").GetComponent<charactercombatsheet>();
	static string[] fight = { "frames 2", "click Start Combat", "frames 3" };

	[Fact]
	public void a_bane_icon_shows_its_rounds_on_hover_and_opens_its_window_on_click()
	{
		Run.scene("combat.json", fight);
		// Dazed is picked by name from all combatbane objects and copied onto the Hero's sheet,
		// after which the icon in slot 0 shows it.
		sheet("Hero").copabane(Object.FindObjectsOfType<combatbane>().First(b => b.sbanename == "Dazed"), true);
		string log = Run.more("hover C1 Combat Master/PC Bane 0 on", "labels");
		Assert.Contains("C1 Combat Master/PC Box 1: Dazed 2 rounds left", log);
		// Clicking the icon opens the stat window on Dazed, and clause toggle 1 shows its first
		// clause.
		log = Run.more("click C1 Combat Master/PC Bane 0", "send U1 clickbaneintertoggle 1", "labels");
		Assert.Contains("Stat Panel/Stat Info Title Text: Bane: Dazed", log);
		Assert.Contains("Bane Clause Info Text 1: Stunned resists Dazed", log);
		Assert.DoesNotContain("Error", log);
		// an empty icon's click changes nothing: the window still shows Dazed
		log = Run.more("click C1 Combat Master/PC Bane 1", "labels");
		Assert.DoesNotContain("Error", log);
		Assert.Contains("Stat Panel/Stat Info Title Text: Bane: Dazed", log);
	}

	[Fact]
	public void a_right_click_on_the_phase_button_opens_the_turn_order()
	{
		// The right suffix makes this a right click, which opens the turn order without moving the
		// combat state off PC Move.
		Run.scene("combat.json", fight.Concat(new[] { "click C1 Combat Master/Over Button right" }).ToArray());
		Assert.True(GameObject.Find("Turn Panel"));
		Assert.Equal("PC Move", GameObject.Find("C1 Combat Master").GetComponent<PlayMakerFSM>().ActiveStateName);
		Run.more("key Escape");
		Assert.False(GameObject.Find("Turn Panel"));
	}

	[Fact]
	public void selecting_a_pc_fills_the_panel_out_of_combat_and_marks_a_waiting_one_in_combat()
	{
		// Out of combat, PC Button 1 selects Ally; once the two info windows close, selectpcone
		// returns the selection to Hero.
		string log = Run.scene("combat.json", "frames 2", "send U1 ttstart", "click PC Button 1", "labels");
		Assert.Contains("C1 Combat Master/PC Name: Ally", log);
		Assert.Contains("C1 Combat Master/PC Name: Hero", Run.more("send U1 closeinfowindow", "send U1 closeinfowindow", "send U1 selectpcone", "labels"));
		// A second Run.scene starts a fresh scene, so this half runs in combat from the beginning.
		log = Run.scene("combat.json", fight.Concat(new[] { "click PC Button 1", "labels" }).ToArray());
		Assert.Contains("C1 Combat Master/PC Box 1: [b]Not their turn![/b]", log);
	}

	[Fact]
	public void hovering_a_fighter_reveals_its_hud_while_it_is_in_view()
	{
		// Clicking (-1, 0), pointing away and pointing back makes a fresh hover, and the revealed
		// HUD takes the main camera's rotation.
		Run.scene("combat.json", fight.Concat(new[] { "click Grid/(-1, 0)", "point Grid/(-3, 0)", "wait 2", "point Grid/(-1, 0)", "frames 2" }).ToArray());
		var hud = SceneLoader.find("Hero Combat/Combat Character Hud Canvas(Clone)");
		Assert.True(hud.GetComponent<Animator>().GetBool("Reveal"));
		Assert.Equal(Camera.main.transform.rotation, hud.transform.rotation);
		// out of every camera's view, rendercheck hides the HUD from hovers
		SceneLoader.find("Hero Combat/Body").GetComponent<Renderer>().enabled = false;
		Run.more("point Grid/(-3, 0)", "frames 2", "point Grid/(-1, 0)", "frames 2");
		Assert.False(hud.GetComponent<Animator>().GetBool("Reveal"));
	}

	[Fact]
	public void an_ngui_unit_hud_set_up_in_a_fight_without_the_combat_hud_takes_the_fighters_name()
	{
		string scene = System.IO.Path.GetTempFileName();
		// A temporary copy of combat.json with the hudprefab entry removed, deleted once the scene
		// has loaded.
		System.IO.File.WriteAllText(scene, System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "scenes", "combat.json"))
			.Replace("\"hudprefab\": {\"ref\": \"Combat Character Hud Canvas\"}", ""));
		Run.scene(scene, fight);
		System.IO.File.Delete(scene);
		var hud = new GameObject("Unit HUD");
		// A bare unit HUD with two labels and five bane textures is enough for pchuddata to fill
		// in the name.
		foreach (var n in new[] { "Name Label", "Preview Label" }) new GameObject(n).AddComponent<UILabel>().transform.parent = hud.transform;
		for (int i = 0; i < 5; i++) new GameObject("Bane " + i).AddComponent<UITexture>().transform.parent = hud.transform;
		sheet("Brute").pchuddata(hud);
		Assert.Equal(sheet("Brute").characterscript.sname, hud.transform.Find("Name Label").GetComponent<UILabel>().text);
	}

	[Fact]
	public void the_small_buttons_show_and_hide_the_info_send_and_quit()
	{
		Run.scene("combat.json", "frames 2", "send U1 closeinfowindow", "click Show Info Button");
		Assert.True(GameObject.Find("Info Panel"));
		// Hovering the blocker sets the static bisOvergui, and closing the info panel clears it
		// along with the panel.
		Run.more("hover Hover Blocker on");
		Assert.True(walkmaster.bisOvergui);
		Run.more("click Close Info Button");
		Assert.False(GameObject.Find("Info Panel") || walkmaster.bisOvergui);
		Assert.Contains("two apples", Run.more("click Info Sender"));
		Run.more("send U1 mainguion");
		Assert.True(GameObject.Find("Main GUI"));
		// reloaddemo logs the level load, and after one frame the Main GUI turned on above is
		// gone.
		Assert.Contains("Application.LoadLevel 0", Run.more("send U1 reloaddemo", "frames 1"));
		Assert.False(GameObject.Find("Main GUI")); // the scene is loaded anew
		Assert.Contains("Application.Quit", Run.more("click Quit Button"));
	}

	[Fact]
	public void the_npc_portrait_and_unit_huds_are_built_once()
	{
		// The TT Hud clone's portrait shows the Goblin Portrait texture, and AddTtHud is no longer
		// on the Goblin.
		string log = Run.scene("combat.json", "frames 3", "show Goblin/TT Hud(Clone)/Portrait BG/Portrait");
		Assert.Contains("texture = Goblin Portrait", log);
		Assert.Null(GameObject.Find("Goblin").GetComponent<AddTtHud>());
		log = Run.more("click Start Combat", "frames 3", "labels");
		Assert.Contains("UI Camera/Unit HUD(Clone)/Name Label: Ally", log);
		// Starting combat builds a Unit HUD under the UI Camera whose target is Ally's combat
		// copy.
		Assert.Equal(SceneLoader.find("Ally Combat").transform, SceneLoader.find("UI Camera/Unit HUD(Clone)").GetComponent<UnitHUD>().target);
	}
}

public class CombatHudCountTests
{
	[Fact]
	public void the_hud_counts_banes_and_boons_and_the_hp_slider_follows_damage()
	{
		Run.scene("combat.json", "frames 2", "click Start Combat", "frames 3");
		var hero = SceneLoader.find("Hero Combat").GetComponent<charactercombatsheet>();
		// Rage, built by the CheckBaneTests helper, counts as a boon, as the Boon Count of 1
		// shows.
		var rage = CheckBaneTests.bane("Rage", 3, true);
		hero.copabane(Object.FindObjectsOfType<combatbane>().First(b => b.sbanename == "Dazed"), false);
		hero.copabane(rage, false);
		string hud = "Hero Combat/Combat Character Hud Canvas(Clone)/HPbar Panel/";
		Assert.Equal("1", SceneLoader.find(hud + "Right Bar Cap/Bane Count").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("1", SceneLoader.find(hud + "Left Bar Cap/Boon Count").GetComponent<UnityEngine.UI.Text>().text);
		// five more push the Dazed bane and the Rage boon out of the five slots, and off the counts
		foreach (var name in new[] { "A", "B", "C", "D", "E" }) hero.copabane(CheckBaneTests.bane(name), false);
		Assert.Equal("5", SceneLoader.find(hud + "Right Bar Cap/Bane Count").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("0", SceneLoader.find(hud + "Left Bar Cap/Boon Count").GetComponent<UnityEngine.UI.Text>().text);
		// After guicopattack, the first slider, inactive ones included, reads 0.4 for 40 hit
		// points, compared to three decimal places.
		hero.ihitpoints = 40;
		hero.guicopattack(true);
		Assert.Equal(0.4f, hero.GetComponentsInChildren<UnityEngine.UI.Slider>(true).First().value, 3);
	}
}
