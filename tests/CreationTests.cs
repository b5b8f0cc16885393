/*
 * Walks through character creation by sending U1 named messages, then reads the hero's
 * basecharacterinfo, found objects and label dumps. The command arrays build on each other:
 * toclass closes the info window and picks toggles 1 and 5, and togear adds accepting the class
 * and a frame, so gear tests begin on the gear panel. Tests that need another toggle pair spell
 * out their own commands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Character creation on U1's universalgui, from the info window into exploration (tests/scenes/combat.json).</summary>
public class CreationTests
{
	/// <summary>
	/// Looked up on every access, so it reads whichever Hero Info the latest scene run made.
	/// </summary>
	static basecharacterinfo hero => GameObject.Find("Hero Info").GetComponent<basecharacterinfo>();
	static string[] toclass = { "frames 2", "send U1 closeinfowindow", "send U1 clickclasstoggle 1", "send U1 clickclasstoggle 5" };
	static string[] togear = toclass.Concat(new[] { "send U1 cliackacceptclass", "frames 1" }).ToArray();
	/// <summary>
	/// For example, drag(3, "Right Hand") drags Draggable Inventory Panel 3 onto Gear
	/// Panel/Equipment Slot Right Hand/Image.
	/// </summary>
	static string drag(int panel, string slot) => $"drag Gear Panel/Draggable Inventory Panel {panel} Gear Panel/Equipment Slot {slot}/Image";

	[Fact]
	public void from_the_info_window_through_class_and_gear_into_exploration()
	{
		string log = Run.scene("combat.json", "frames 1");
		Assert.True(GameObject.Find("Info Panel"));
		// escape closes the info into the class panel and leaves the controls off while it shows
		Run.more("key Escape", "key Escape");
		Assert.True(GameObject.Find("Class Panel") && !walkmaster.bttcontrolson);
		// Skip(2) drops the two frames and the closeinfowindow message, which the Escape keys
		// already covered, and keeps only the two class toggles.
		log = Run.more(toclass.Skip(2).Concat(new[] { "send U1 changename Aldo", "labels" }).ToArray());
		Assert.Contains("Class Panel/Fighting Style Toggle 1/Name: Blade", log);
		Assert.Contains("Class Panel/Fighting Style Toggle 1/Description: Steel up close.", log);
		Assert.Contains("Class Panel/Class Name: Duelist", log);
		Assert.True(GameObject.Find("Class Panel/Accept Class"));
		Assert.Equal("Duelist", hero.CombatClass.classname);
		// Panel 3 goes to the right hand and panel 2, the Leathers, goes to the armour slot before
		// creation is finished.
		log = Run.more("send U1 cliackacceptclass", "frames 1", drag(3, "Right Hand"), drag(2, "Armor"), "send U1 clickcharcreationdone", "frames 2", "labels");
		Assert.Equal("Leathers", hero.currentarmor.sname);
		Assert.Contains("PC Button 0/Label: Aldo", log);
		Assert.True(GameObject.Find("Main GUI"));
		Assert.Equal(GameObject.Find("Hero"), walkmaster.oactivepc);
		Assert.Equal("Aldo", GameObject.Find("Hero").GetComponent<PcDialogue>().overrideName);
	}

	[Fact]
	public void a_style_pair_forms_the_class_its_movement_style_lists()
	{
		Run.scene("combat.json", "frames 2", "send U1 closeinfowindow", "send U1 clickclasstoggle 3", "send U1 clickclasstoggle 5");
		Assert.Equal("Ranger", hero.CombatClass.classname);
		Assert.Equal("Bow", hero.attackstyle.sname);
		// A fresh scene run with toggles 2 and 5 instead; with that pair no Accept Class button is
		// found.
		Run.scene("combat.json", "frames 2", "send U1 closeinfowindow", "send U1 clickclasstoggle 2", "send U1 clickclasstoggle 5");
		Assert.False(GameObject.Find("Class Panel/Accept Class"));
	}

	[Fact]
	public void the_gear_list_holds_only_what_the_class_may_carry()
	{
		Run.scene("combat.json", togear);
		// SceneLoader.find has to find all 24 panels, active or not, because activeSelf is read on
		// each one.
		var shown = Enumerable.Range(1, 24).Select(i => SceneLoader.find($"Gear Panel/Draggable Inventory Panel {i}")).Where(p => p.activeSelf).Count();
		Assert.Equal(5, shown); // Sword, Leathers, Axe, Greatsword, Buckler; the Longbow is archer gear
		Assert.False(GameObject.Find("Gear Panel/Accept Gear"));
	}

	[Fact]
	public void a_two_handed_weapon_fills_both_hands_and_a_shield_clears_it()
	{
		Run.scene("combat.json", togear);
		// Panel 4 holds the Greatsword, which takes both hand slots.
		Run.more(drag(4, "Right Hand"));
		Assert.Equal("Greatsword", hero.wargear1.swargearname);
		Assert.Equal("Greatsword", hero.wargear2.swargearname);
		// A shield in the left hand displaces the two-handed weapon, so the right hand falls back
		// to Fists.
		Run.more(drag(5, "Left Hand"));
		Assert.Equal("Buckler", hero.wargear2.swargearname);
		Assert.Equal("Fists", hero.wargear1.swargearname);
	}

	[Fact]
	public void the_gender_toggle_swaps_both_models_in_place()
	{
		// Gender toggle 1 replaces both party models with female clones at the old travel
		// position, (-2, 0, 0), and the old Hero is no longer found.
		Run.scene("combat.json", toclass.Concat(new[] { "send U1 clickgendertoggle 1", "frames 1" }).ToArray());
		var walk = GameObject.Find("U1").GetComponent<walkmaster>();
		Assert.Equal("Female TT(Clone)", walk.ttravelpcs[0].name);
		Assert.Equal("Female Combat(Clone)", walk.ocombatpcs[0].name);
		Assert.Equal(new Vector3(-2, 0, 0), walk.ttravelpcs[0].position);
		Assert.Null(GameObject.Find("Hero"));
	}

	[Fact]
	public void hovering_gear_and_powers_writes_their_summary()
	{
		string log = Run.scene("combat.json", togear.Concat(new[] { "send U1 mouseoverequipmentslot 2", "labels" }).ToArray());
		Assert.Contains("Gear Panel/Summary Text: Focus: A steadier hand.", log);
		log = Run.more("send U1 mouseoverattack 0", "labels");
		Assert.Contains("Gear Panel/Summary Text: Slash: A quick cut.", log);
		log = Run.more("send U1 mouseinfoattack 0", "labels");
		Assert.Contains("Stat Panel/Stat Info Title Text: Attack Power: Slash", log);
	}

	[Fact]
	public void a_bow_fighter_needs_archer_gear_in_both_hands_before_accepting()
	{
		// Toggles 3 and 5 give the Ranger with the Bow style, as the earlier test shows, and the
		// class is then accepted.
		Run.scene("combat.json", "frames 2", "send U1 closeinfowindow", "send U1 clickclasstoggle 3", "send U1 clickclasstoggle 5", "send U1 cliackacceptclass", "frames 1");
		Run.more(drag(1, "Right Hand"));
		Assert.Equal("Fists", hero.wargear1.swargearname); // the right hand refuses a bow
		Run.more(drag(1, "Left Hand"));
		Assert.Equal("Longbow", hero.wargear2.swargearname);
		Assert.Equal(WeaponStyles.BowArrow, hero.FightingStyle);
		Assert.False(GameObject.Find("Gear Panel/Accept Gear")); // no quiver in the other hand
		Run.more("send U1 clickbacktoclassselect");
		Assert.True(GameObject.Find("Class Panel"));
		Assert.False(GameObject.Find("Gear Panel"));
	}
}
