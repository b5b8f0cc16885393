/*
 * Covers exploration under U1's walkmaster, including the camera rig, fog of war, doors, traps,
 * hazards and agents. Later classes cover the model demo, conversation handover and small
 * standalone scripts. Tests start a scene, usually continue with explore to begin exploration, and
 * steer with pointer, click and wait commands. Results are read from static walkmaster fields,
 * animator parameters, the fog manager's tile arrays and log lines. The fog and tile helpers read
 * the live FogOfWar object, so they work only after a scene run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Exploration on U1's walkmaster: formation moves, the camera, fog of war, doors, traps, the adventure panel (tests/scenes/combat.json).</summary>
public class ExploreTests
{
	static string[] explore = { "frames 2", "send U1 ttstart", "frames 1" };
	static fowcallbacksmod fog => GameObject.Find("FogOfWar").GetComponent<fowcallbacksmod>();
	// a floor below Ground whose pivot sits by the camera: the ray meets Ground first
	internal static GameObject lowerground() { var box = new GameObject("Lower Ground") { transform = { position = new Vector3(0, 11, -7) } }.AddComponent<BoxCollider>(); box.center = new Vector3(0, -13, 7); box.size = new Vector3(60, 0.1f, 60); return box.gameObject; }
	/// <summary>
	/// Maps a world point at height 0 to fog tile indices through the manager's out parameters and
	/// returns them as a pair for deconstruction.
	/// </summary>
	static (int, int) tile(float x, float z) { fog.thismanager.GetTileCoordinatesFromWorldPosition(new Vector3(x, 0, z), out int tx, out int tz); return (tx, tz); }

	[Fact]
	public void a_ground_click_walks_the_leader_there_and_the_others_to_their_formation_spots()
	{
		Run.scene("combat.json", explore);
		lowerground();
		Run.more("point Ground", "click", "frames 2");
		var hero = GameObject.Find("Hero");
		Assert.True(hero.GetComponent<Animator>().GetFloat("Dist") > 1);
		Assert.NotNull(GameObject.Find("Marker(Clone)"));
		// While walking, the leader sees 10 tiles and the ally sees 1; at rest the leader drops to
		// 5, as checked after the wait.
		Assert.Equal(10, hero.GetComponent<FoWPlayerUnit>().ViewRadiusInTiles);
		Assert.Equal(1, GameObject.Find("Ally").GetComponent<FoWPlayerUnit>().ViewRadiusInTiles);
		Run.more("point 960 900", "wait 3");
		Assert.True(Vector3.Distance(hero.transform.position, Vector3.zero) < 0.5f, hero.transform.position.ToString());
		// With the leader back at the origin, the ally's formation spot is (2.5, 0, 2), and both
		// must be within half a unit of their spots.
		Assert.True(Vector3.Distance(GameObject.Find("Ally").transform.position, new Vector3(2.5f, 0, 2)) < 0.5f);
		Assert.Equal(0f, hero.GetComponent<Animator>().GetFloat("Dist"));
		Assert.Null(GameObject.Find("Marker(Clone)"));
		Assert.Equal(5, hero.GetComponent<FoWPlayerUnit>().ViewRadiusInTiles);
	}

	[Fact]
	public void the_camera_pans_zooms_and_turns_while_the_view_is_free()
	{
		Run.scene("combat.json", explore);
		var rig = GameObject.Find("Camera Target").transform;
		var camera = rig.GetChild(0);
		// bviewfixed is static; clearing it frees the camera for key and wheel input until it is
		// set again further down.
		walkmaster.bviewfixed = false;
		// The camera's local distance from the rig is the zoom, so a smaller magnitude means the
		// camera is closer.
		Vector3 start = rig.position; float zoom = camera.localPosition.magnitude;
		Run.more("point 960 540", "hold D", "frames 5", "release D");
		Assert.True(rig.position.x > start.x + 2);
		Input.wheel = 1;
		Run.more("frames 1");
		Assert.True(camera.localPosition.magnitude < zoom);
		Run.more("hold Q", "frames 3", "release Q");
		Assert.NotEqual(0f, rig.eulerAngles.y);
		// setzoom -5 sets a zoom that resetzoom returns to after the wheel has moved away from it,
		// rather than returning to the starting zoom.
		Run.more("send Camera Target setzoom -5");
		Vector3 zoomed = camera.localPosition;
		Input.wheel = 1;
		Run.more("frames 1");
		Assert.NotEqual(zoomed, camera.localPosition);
		Run.more("send Camera Target resetzoom");
		Assert.Equal(zoomed, camera.localPosition);
		walkmaster.bviewfixed = true;
		// With the view fixed again, the rig moves toward vfocus and ends within 0.2 of (3, 0, 3).
		walkmaster.vfocus = new Vector3(3, 0, 3);
		Run.more("wait 3");
		Assert.True(Vector3.Distance(rig.position, new Vector3(3, 0, 3)) < 0.2f);
	}

	[Fact]
	public void blockers_stop_sight_and_an_opened_door_clears_its_tiles()
	{
		Run.scene("combat.json", explore.Concat(new[] { "frames 2" }).ToArray());
		// On row z -3, sight between x -7 and x -2 is blocked; the same span on row z -6 is clear.
		var (ax, az) = tile(-7, -3); var (bx, bz) = tile(-2, -3);
		Assert.False(fog.checklos(ax, az, bx, bz));
		var (cx, cz) = tile(-7, -6); var (dx, dz) = tile(-2, -6);
		Assert.True(fog.checklos(cx, cz, dx, dz));
		// This tile is blocked until the door at Grid/(3, -3) opens, as the next check shows.
		var (ex, ez) = tile(1.5f, -2.6f);
		Assert.True(fog.bblockslos[ex, ez]);
		var door = SceneLoader.find("Grid/(3, -3)");
		Run.more("send Grid/(3, -3) gatego Hero");
		Assert.False(fog.bblockslos[ex, ez]);
		Assert.Equal(Gridtypes.Open, door.GetComponent<gridcellscript>().gridtype);
		Assert.False(SceneLoader.find("Grid/(3, -3)/Door Leaf").GetComponent<Collider>().enabled);
		var leaf = SceneLoader.find("Grid/(3, -3)/Door Leaf").GetComponent<Animator>();
		Assert.True(leaf.GetBool("gateopen"));
		Assert.True(leaf.GetBool("gateswingout")); // the Hero stands behind the leaf's facing
	}

	[Fact]
	public void the_view_radius_reveals_tiles_and_the_ai_sees_only_what_is_visible()
	{
		Run.scene("combat.json", explore.Concat(new[] { "frames 3" }).ToArray());
		var (hx, hz) = tile(-2, 0);
		Assert.True(fog.thismanager._tiles[hx, hz].IsVisible);
		Assert.False(fog.thismanager._tiles[tile(7.5f, 7.5f).Item1, tile(7.5f, 7.5f).Item2].IsVisible);
		gridcellscript cell(int x, int y) => SceneLoader.find($"Grid/({x}, {y})").GetComponent<gridcellscript>();
		Assert.True(fog.checkvisfromgrids(cell(1, 0), cell(-2, 0), true));
		Assert.False(fog.checkvisfromgrids(cell(1, 0), cell(3, -2), true)); // the wall cell (2, -1) stands between
	}

	[Fact]
	public void an_npcs_hud_hides_as_it_leaves_sight_and_shows_as_it_comes_back()
	{
		Run.scene("combat.json", explore);
		var brigand = new GameObject("Brigand");
		brigand.transform.position = new Vector3(3, 0, 3);
		// The assignment's value is the new HUD object, so hud and the sheet's ohud are the same
		// object.
		var hud = brigand.AddComponent<charactercombatsheet>().ohud = new GameObject("HUD");
		brigand.AddComponent<FoWNonPlayerUnit>();
		// West Spot serves only as a pointer target at (-5, 0, 3), eight units west of the
		// brigand.
		new GameObject("West Spot").transform.position = new Vector3(-5, 0, 3);
		// Walking west takes the brigand out of view and hides its HUD; walking back to Ground
		// shows the HUD again.
		Run.more("point West Spot", "click", "point 960 900", "wait 5");
		Assert.False(hud.activeSelf);
		Run.more("point Ground", "click", "point 960 900", "wait 5");
		Assert.True(hud.activeSelf);
	}

	[Fact]
	public void a_trap_springs_or_jams_and_retracts()
	{
		Run.scene("combat.json", "frames 2");
		var trap = SceneLoader.find("Grid/(3, -1)").GetComponent<Trapfire>();
		Assert.True(trap.bblockfromspring);
		var jaws = SceneLoader.find("Grid/(3, -1)/Trap Jaws").GetComponent<Animator>();
		trap.trapgo(true, true);
		Assert.True(trap.btrapjammed && jaws.GetBool("Jammed") && jaws.GetBool("Retract"));
		Assert.False(jaws.GetBool("Sprung"));
	}

	[Fact]
	public void the_adventure_panel_lists_the_pcs_and_a_pcs_maneuvers_with_tooltips()
	{
		string log = Run.scene("combat.json", "frames 3", "labels");
		Assert.Contains("Adventure Panel/PC Slot 1/Label: Ally", log);
		Assert.Contains("Adventure Panel/Maneuver 2/Label: Leap", log);
		log = Run.more("send U1 ttstart", "click Ally", "send U1 mouseovermaneuver2");
		// Clicking Ally, which sits in PC Slot 1, ticks that slot and makes Ally the adventure
		// panel's PC.
		Assert.True(SceneLoader.find("Adventure Panel/Tick 1").GetComponent<UIToggle>().value);
		Assert.Equal(GameObject.Find("Ally"), adventureguimain.oadvpc);
		// The tooltip puts the name in [b] tags, then gives the maneuver type and its strong and
		// weak clauses, and ends with the text in [i].
		Assert.Contains("Tooltip: [b]Leap[/b]\nSpecial Maneuver\nStrong: -1 bane from agile\nWeak: +1 fatigue from heavy\n[i]Over the gap.", log);
	}

	[Fact]
	public void a_hazard_pushes_whoever_enters_to_its_far_edge()
	{
		// extramoves sends the Goblin along Hazard Entry; after six seconds it sits within 1.5 of
		// the hazard's far edge at (7, 0, -4).
		Run.scene("combat.json", "frames 2", "send Goblin extramoves Hazard Entry", "wait 6");
		var goblin = GameObject.Find("Goblin").transform.position;
		Assert.True(Vector3.Distance(goblin, new Vector3(7, 0, -4)) < 1.5f, goblin.ToString());
	}

	[Fact]
	public void modagent_gestures_and_drops_dead()
	{
		Run.scene("combat.json", "frames 2");
		var brute = GameObject.Find("Brute").GetComponent<modAgent>();
		brute.walktalkgestures(3, 0.5f);
		Assert.Equal(3, brute.GetComponent<Animator>().GetInteger("Gesture"));
		Run.more("wait 1");
		Assert.Equal(0, brute.GetComponent<Animator>().GetInteger("Gesture"));
		Run.more("send Brute dropdead");
		Assert.True(brute.GetComponent<Animator>().GetBool("dead"));
	}
}

public class ModelDemoTests
{
	[Fact]
	public void the_demo_switches_armour_cloak_hair_model_and_animation()
	{
		string log = Run.scene("srpg.json", "frames 2", "gui Armor", "gui Plate", "gui Show Cloak", "frames 1");
		GameObject mesh(string n) => SceneLoader.find("Demo/Male Demo(Clone)/" + n);
		Assert.True(mesh("Platemail_Body").activeSelf);
		Assert.False(mesh("Robe_Body").activeSelf || mesh("Normal_Body").activeSelf);
		Assert.True(mesh("Cloak").activeSelf && !mesh("Baldric").activeSelf);
		Run.more("gui Hair", "gui Long Hair", "frames 1");
		Assert.Equal("Long Hair(Clone)", mesh("Hair Mount").transform.GetChild(0).name);
		Run.more("gui Animation", "frames 1", "gui wave", "frames 1");
		Assert.True(mesh("Hair Mount").transform.parent.GetComponent<Animation>().IsPlaying("Sequence_wave"));
		Run.more("gui Female", "frames 2");
		Assert.NotNull(SceneLoader.find("Demo/Female Demo(Clone)"));
		Assert.Null(GameObject.Find("Demo/Male Demo(Clone)"));
	}
}

public class ExploreHandoverTests
{
	static string[] explore = { "frames 2", "send U1 ttstart", "frames 1" };

	[Fact]
	public void walking_into_a_conversation_trigger_hands_the_party_over_and_back()
	{
		string log = Run.scene("combat.json", explore.Concat(new[] { "point Gate Post", "click", "point 960 900", "wait 4", "labels" }).ToArray());
		Assert.Contains("Conversation 'Muster' starts", log);
		Assert.Contains("C1 Combat Master/NPC Name: Goblin", log);
		// During the conversation the view is fixed and the controls are off; answering with
		// response 1 ends the conversation and reverses both.
		Assert.True(walkmaster.bviewfixed);
		Assert.False(walkmaster.bttcontrolson);
		Assert.Contains("Conversation 'Muster' ends", Run.more("respond 1"));
		Assert.True(walkmaster.bttcontrolson && !walkmaster.bviewfixed);
		var walk = GameObject.Find("U1").GetComponent<walkmaster>();
		walk.gestureindialogue("wave", "Gob");
		Assert.True(GameObject.Find("Goblin").GetComponent<Animator>().GetBool("gesture"));
		// bark is private, so it is reached through reflection with instance and non-public
		// binding flags.
		var bark = typeof(walkmaster).GetMethod("bark", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		log = Run.more();
		// Debug.output points at a StringWriter only around the bark call and is then set back to
		// Console.Out, so the captured text holds the bark's line.
		var sw = new System.IO.StringWriter(); Debug.output = sw;
		bark.Invoke(walk, new object[] { "Muster", GameObject.Find("Goblin").transform });
		Debug.output = System.Console.Out;
		Assert.Contains("Bark Goblin: What is your trade?", sw.ToString());
	}

	[Fact]
	public void clicking_a_pc_through_the_camera_ray_selects_it_and_cells_stay_quiet_outside_combat()
	{
		string log = Run.scene("combat.json", explore.Concat(new[] { "click Ally", "labels", "point Grid/(0, 0)", "frames 2", "click Grid/(1, 1)" }).ToArray());
		Assert.Equal(GameObject.Find("Ally"), walkmaster.oactivepc);
		Assert.Contains("C1 Combat Master/PC Name: Ally", log);
		Assert.DoesNotContain("Error:", log);
	}

	[Fact]
	public void a_modagent_pc_follows_a_ground_click_and_stops_short_of_it()
	{
		Run.scene("combat.json", explore);
		ExploreTests.lowerground();
		Run.more("point Ground", "click", "point 960 900", "wait 6");
		var wanderer = GameObject.Find("Wanderer").transform.position;
		float left = Vector3.Distance(wanderer, Vector3.zero);
		// The Wanderer stops between 2.5 and 5.5 units short of the clicked origin and ends more
		// than 2 units from (-6, 0, -6).
		Assert.True(left >= 2.5f && left <= 5.5f, wanderer.ToString());
		Assert.True(Vector3.Distance(wanderer, new Vector3(-6, 0, -6)) > 2);
	}
}

public class SmallScriptTests
{
	[Fact]
	public void the_small_scripts_do_their_one_thing()
	{
		// Splitting by newline makes Contains match whole lines, so awake and start must each be a
		// line of their own.
		string[] lines = Run.scene("combat.json", "frames 2").Split('\n');
		// the Lifecycle object's script prints its own awake and start
		Assert.Contains("awake", lines);
		Assert.Contains("start", lines);
		Assert.False(GameObject.Find("Null Cell").GetComponent<Renderer>().enabled);
		Run.more("click Disable Me");
		Assert.False(GameObject.Find("Disable Me").GetComponent<Collider>().enabled);
		Assert.Contains("True", Run.more("send Heloo OnActivate true"));
		Assert.Contains("Who Button (UnityEngine.GameObject)", Run.more("click Who Button"));
		Assert.Equal(GameObject.Find("Who Button"), whoisactive.owhosactive);
		// The added component is gone after one frame, and a destroyed component tests false.
		var editorcolors = GameObject.Find("Grid/(0, 0)").AddComponent<gridcelleditorcolors>();
		Run.more("frames 1");
		Assert.False(editorcolors);
		Run.more("hold W", "frames 10", "release W");
		Assert.True(GameObject.Find("Puppet").GetComponent<Animator>().GetFloat("Speed") > 0.5f);
		// the jump key holds "Jump" through the frame's animator update, and it clears on the next frame
		Run.more("hold Space");
		Assert.True(GameObject.Find("Puppet").GetComponent<Animator>().GetBool("Jump"));
		Run.more("release Space");
		Assert.False(GameObject.Find("Puppet").GetComponent<Animator>().GetBool("Jump"));
		Assert.Contains("was destroyed", Run.more("send U1 reloaddemo", "frames 1"));
	}

	[Fact]
	public void createcsv_merges_the_language_files_into_one_table()
	{
		Run.scene("combat.json", "frames 1");
		// Each run gets a fresh temporary folder, with Assets/Resources created ahead of time
		// because Execute writes Localization.txt there, relative to the working directory.
		string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "csv" + System.Guid.NewGuid().ToString("N"));
		System.IO.Directory.CreateDirectory(System.IO.Path.Combine(dir, "Assets", "Resources"));
		string was = System.IO.Directory.GetCurrentDirectory();
		// The working directory is restored in finally, so a throwing Execute does not leave the
		// process in the temporary folder.
		System.IO.Directory.SetCurrentDirectory(dir);
		var translator = GameObject.Find("Translator").GetComponent<CreateCSV>();
		// Appending a line with quotes to the first language asset checks that quotes inside
		// values are doubled in the CSV.
		translator.assets[0].text += "\nShout Text = Say \"halt\"";
		try { translator.Execute(); }
		finally { System.IO.Directory.SetCurrentDirectory(was); }
		string csv = System.IO.File.ReadAllText(System.IO.Path.Combine(dir, "Assets", "Resources", "Localization.txt"));
		Assert.StartsWith("KEY,English,French\n", csv);
		Assert.Contains("\"Dodge Text\",\"Slip aside.\",\"Esquive.\"", csv);
		// A key missing from a language is filled with the key itself, as Leap Text in French and
		// Rest Text in English show.
		Assert.Contains("\"Leap Text\",\"Over the gap.\",\"Leap Text\"", csv);
		Assert.Contains("\"Rest Text\",\"Rest Text\",\"Repos.\"", csv);
		Assert.Contains("\"Shout Text\",\"Say \"\"halt\"\"\",\"Shout Text\"", csv);
	}
}
