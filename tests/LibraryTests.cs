/*
 * Loads fsm.json and checks two things: the grid script's cell colours, and how the tutor's
 * PlayMaker machine sets and then clears its tutorial flags when Begin and End are sent.
 */
using Gamelogic.Grids;
using UnityEngine;
using Xunit;

public class LibraryTests
{
	[Fact]
	public void gridtestscript_colours_only_cell_zero_black()
	{
		Run.scene("fsm.json");
		var grid = GameObject.Find("Grid").GetComponent<gridtestscript>().Grid;
		Assert.Equal(Color.black, grid[PointyHexPoint.Zero].Color);
		Assert.Equal(Color.white, grid[PointyHexPoint.East].Color);
	}

	[Fact]
	public void end_intrigue_tutorial_state_clears_the_tutorial_flag()
	{
		string log = Run.scene("fsm.json", "send Tutor SendEvent Begin", "frames 1");
		Assert.Contains("button clicked1", log);
		Assert.True(GameObject.Find("Tutor").GetComponent<intriguetutemaster>().btutetrigger);
		// Run.more keeps the loaded scene, so End reaches the same Tutor object that received
		// Begin.
		Run.more("send Tutor SendEvent End");
		Assert.False(intriguetutemaster.bisintute);
		Assert.Equal("Done", GameObject.Find("Tutor").GetComponent<PlayMakerFSM>().ActiveStateName);
	}
}
