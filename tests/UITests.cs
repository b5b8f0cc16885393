/*
 * Loads the ui.json scene through Run and checks several UI results: the drawn instruction box,
 * label text after key presses, a widget's width, when a table repositions, and the tooltip
 * balloon. Each test starts with Run.scene, and Run.more continues on that scene without reloading
 * it.
 */
using UnityEngine;
using Xunit;

public class UITests
{
	[Fact]
	public void demo_instructions_box_is_drawn()
	{
		string log = Run.scene("ui.json", "screen");
		Assert.Contains("Box [643,54 624x", log);
		Assert.Contains("Pressing I opens the inventory.", log);
	}

	[Fact]
	public void testlabelchange_writes_booyah_on_escape_only()
	{
		// Return is pressed first, to show that a key other than Escape leaves the label at its
		// starting text.
		string log = Run.scene("ui.json", "key Return", "labels");
		Assert.Contains("UI Root/Label: before", log);
		log = Run.more("key Escape", "labels");
		Assert.Contains("UI Root/Label: BOOYAH", log);
	}

	[Fact]
	public void talkstuffwidth_sizes_the_box_from_the_screen_width_in_root_units()
	{
		Run.scene("ui.json");
		Assert.Equal(582, GameObject.Find("UI Root/Talk Box").GetComponent<UIWidget>().width);
	}

	[Fact]
	public void tablecheck_repositions_on_the_second_late_update_after_clearing()
	{
		Run.scene("ui.json", "frames 1");
		var rowb = GameObject.Find("UI Root/Table/Row B").transform;
		// Clearing bhasupdated makes the script go through its cycle again. Row B is expected to
		// stay at 0 after the next frame and to reach -30 only on the frame after that.
		GameObject.Find("UI Root/Table").GetComponent<tablecheck>().bhasupdated = false;
		Run.more("frames 1");
		Assert.Equal(0f, rowb.localPosition.y);
		Run.more("frames 1");
		Assert.Equal(-30f, rowb.localPosition.y);
		Assert.True(GameObject.Find("UI Root/Table").GetComponent<tablecheck>().bhasupdated);
	}

	[Fact]
	public void objecttooltip_shows_and_clears_the_balloon()
	{
		string log = Run.scene("ui.json", "send UI Root/HUD showbaloon hi", "labels");
		Assert.Contains("UI Root/HUD/Container/Name Label: hi", log);
		Run.more("send UI Root/HUD clearbaloon false");
		Assert.Null(GameObject.Find("UI Root/HUD/Container"));
		// After a null show followed by clearbaloon false, the balloon must stay, with the label
		// reading A guard and the Art/Portrait texture.
		Run.more("send UI Root/HUD showbaloon null", "send UI Root/HUD clearbaloon false");
		Assert.Equal("A guard", SceneLoader.find("UI Root/HUD/Container/Name Label").GetComponent<UILabel>().text);
		Assert.NotNull(GameObject.Find("UI Root/HUD/Container"));
		Assert.Equal("Art/Portrait", SceneLoader.find("UI Root/HUD/Container/Texture").GetComponent<UITexture>().mainTexture.name);
	}
}
