/*
 * Loads world.json and drives it through Run with click, point, hover, wait and frame commands.
 * WorldTests covers music start, selecting a character and walking it, including turning mid-walk.
 * TalkTests covers bark triggers, NPC name balloons and talk objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
	[Fact]
	public void randommusic_plays_a_song_from_slots_one_to_nine()
	{
		Run.scene("world.json");
		var audio = GameObject.Find("Music").GetComponent<AudioSource>();
		Assert.True(audio.isPlaying);
		Assert.Matches("^Song [1-9]$", audio.clip.name);
	}

	[Fact]
	public void clickon_selects_the_clicked_character_and_clickmove_walks_it_through_the_trigger()
	{
		string log = Run.scene("world.json", "click Hero", "point Far Marker", "click right", "wait 2");
		var hero = GameObject.Find("Hero");
		Assert.Equal(hero, clickon.whosactive);
		Assert.Equal(hero.transform, GameObject.Find("Hero/Selector").transform.parent);
		Assert.Contains("Bell (UnityEngine.GameObject)moo! the trigger as been entered!!", log);
		Assert.True(hero.transform.position.x > 5, hero.transform.position.ToString());
		// a nearer target clicked mid-walk turns the walk toward it
		Run.scene("world.json", "click Hero", "point Far Marker", "click right");
		// The marker is created after loading, so it exists in the running scene. A z above 0.5
		// three frames later shows the walk turned toward it.
		new GameObject("Side Marker").transform.position = new Vector3(3, 1, 4);
		Run.more("point Side Marker", "click right", "frames 3");
		hero = GameObject.Find("Hero");
		Assert.True(hero.transform.position.z > 0.5f, hero.transform.position.ToString());
	}

	[Fact]
	public void a_right_click_on_an_unselected_character_does_not_move_it()
	{
		// Hero gets no left click first, so the right click must leave it at its start position
		// (0,1,0).
		Run.scene("world.json", "point Far Marker", "click right", "wait 1");
		Assert.Equal(new Vector3(0, 1, 0), GameObject.Find("Hero").transform.position);
	}
}

public class TalkTests
{
	/// <summary>
	/// Each sequence right-clicks one marker and waits 2.5 seconds, so alternating them walks Hero
	/// back and forth.
	/// </summary>
	static readonly string[] there = { "point Far Marker", "click right", "wait 2.5" }, back = { "point Back Marker", "click right", "wait 2.5" };
	/// <summary>
	/// Split yields one more piece than there are matches. A log holding two barks therefore splits
	/// into three pieces and returns 2, and an empty log returns 0.
	/// </summary>
	static int barks(string log) => log.Split("PC BARKING NOW").Length - 1;

	[Fact]
	public void a_pc_entering_a_bark_trigger_barks_its_localized_line_for_two_seconds_under_the_once_and_cooldown_rules()
	{
		string log = Run.scene("world.json", "click Hero", "point Far Marker", "click right", "wait 1", "labels");
		Assert.Contains("Hero HUD/Container/Name Label: Something moves in the reeds.", log);
		Run.more("wait 1.5");
		Assert.Null(GameObject.Find("Hero HUD/Container"));

		// a slot barks twice and then stays quiet
		var master = GameObject.Find("Bark Area").GetComponent<barkmaster>();
		Assert.Equal(1, barks(Run.more(back)));
		log = Run.more(there);
		Assert.Contains("BARKING NOW TRIGGERED BY: Hero", log);
		Assert.Equal(0, barks(log));

		// once per entry: the trigger rests for 30 seconds after a bark
		master.ibarkonce[0] = 0;
		GameObject.Find("Bark Area/Bark Trigger").GetComponent<barkscript>().bbarkonceperentry = true;
		Assert.Equal(0, barks(Run.more(back)));
		Run.more("wait 30");
		Assert.Equal(1, barks(Run.more(there)));
	}

	[Fact]
	public void adddialoguehud_builds_the_npc_name_balloon_under_the_ui_camera_and_hovering_shows_it()
	{
		// One frame runs before hovering, so the balloon added under UI Camera exists when Guard
		// is hovered.
		string log = Run.scene("world.json", "frames 1", "hover Guard on", "labels");
		var balloon = SceneLoader.find("UI Camera/Name Balloon(Clone)");
		Assert.Equal(GameObject.Find("Guard").transform, balloon.GetComponent<UnitHUD>().target);
		Assert.Contains("UI Camera/Name Balloon(Clone)/Container/Name Label: Guard: Keeps the gate", log);
		Run.more("hover Guard off");
		Assert.Null(GameObject.Find("UI Camera/Name Balloon(Clone)/Container"));
	}

	[Fact]
	public void touching_entertalk_shows_its_talk_object()
	{
		string log = Run.scene("world.json", "click Hero", "point Far Marker", "click right", "wait 3");
		Assert.Contains("TRIGGER ENTERED BY THIS: Hero", log);
		Assert.NotNull(GameObject.Find("Talk Box"));
	}
}
