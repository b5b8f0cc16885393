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
	}

	[Fact]
	public void a_right_click_on_an_unselected_character_does_not_move_it()
	{
		Run.scene("world.json", "point Far Marker", "click right", "wait 1");
		Assert.Equal(new Vector3(0, 1, 0), GameObject.Find("Hero").transform.position);
	}
}
