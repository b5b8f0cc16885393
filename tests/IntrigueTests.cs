using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>intriguebaneevents: the banes a PC suffers on the intrigue board.</summary>
public class IntrigueBaneTests
{
	static intriguebane bane(string name) { var b = new GameObject(name).AddComponent<intriguebane>(); b.sbanename = name; return b; }
	static string[] held(dialoguevalues pc) => pc.banescripts.Select(b => b ? b.sbanename : "").ToArray();

	[Fact]
	public void sufferbane_upgrades_replaces_and_stops_counting_at_five()
	{
		Run.scene("start.json");
		var events = new GameObject("Board").AddComponent<intriguebaneevents>();
		var pc = new GameObject("PC").AddComponent<dialoguevalues>();
		intriguebane doubt = bane("Doubt"), shame = bane("Shame"), fear = bane("Fear"), dread = bane("Dread"), panic = bane("Panic");
		foreach (var b in new[] { doubt, shame, fear }) events.sufferbane(b, pc);
		// panic drops doubt and fear, and the slots they leave are emptied
		panic.replacebanes[0] = doubt; panic.replacebanes[1] = fear;
		events.sufferbane(panic, pc);
		Assert.Equal(new[] { "Shame", "Panic", "", "", "" }, held(pc));
		Assert.Equal(2, pc.ibanecount);
		// dread powers shame up into fear, which replaces shame
		dread.powerupbanes[0] = shame; dread.upgradedbanes[0] = fear; dread.replacebanes[0] = shame;
		events.sufferbane(dread, pc);
		Assert.Equal(new[] { "Panic", "Fear", "", "", "" }, held(pc));
		foreach (var b in new[] { doubt, shame, bane("Guilt"), bane("Spite") }) events.sufferbane(b, pc);
		Assert.Equal(5, pc.ibanecount);
		Assert.Equal(new[] { "Panic", "Fear", "Doubt", "Shame", "Guilt" }, held(pc));
	}
}
