/*
 * Smoke tests on start.json: each runs the scene with optional commands, then checks the returned
 * log text and which objects exist afterwards.
 */
using UnityEngine;
using Xunit;

public class CoreTests
{
	[Fact]
	public void scene_start_runs_awake_before_start_and_logs()
	{
		string log = Run.scene("start.json");
		int layer = log.IndexOf("initialized on layer: 5"), root = log.IndexOf("transform root is: Party (UnityEngine.Transform)");
		// IndexOf gives -1 when the text is absent, so this proves the layer line was logged and
		// the root line came after it; the whole log is the failure message.
		Assert.True(layer >= 0 && root > layer, log);
		Assert.Contains("booyah! constants work!!!", log);
	}

	[Fact]
	public void checklocation_logs_each_new_local_position()
	{
		string log = Run.scene("start.json", "frames 1");
		Assert.Contains("NEW POSITION: (0.0, 0.0, 1.0)", log);
		GameObject.Find("Party/Hero").transform.position = new Vector3(1, 0, 5);
		log = Run.more("frames 2");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "NEW POSITION: \\(0.0, 0.0, 3.0\\)"));
	}

	[Fact]
	public void click_on_a_command_button_shows_its_label_only()
	{
		string log = Run.scene("start.json", "click Button1");
		Assert.Contains("button clicked1", log);
		Assert.True(GameObject.Find("Label1").activeSelf && GameObject.Find("Background").activeSelf);
		Assert.Null(GameObject.Find("Label2"));
	}
}
