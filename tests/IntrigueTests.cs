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

/// <summary>statemachinedialogue's rewards and checks.</summary>
public class DialogueCheckTests
{
	static statemachinedialogue talk()
	{
		SceneLoader.loadtext(@"{ ""objects"": [ { ""name"": ""Convo"", ""components"": [ {""type"": ""variabledeets""} ] },
			{ ""name"": ""Talk"", ""active"": false, ""components"": [ {""type"": ""statemachinedialogue""} ] } ] }");
		statemachinedialogue.oconversation = GameObject.Find("Convo");
		var talk = SceneLoader.find("Talk").GetComponent<statemachinedialogue>();
		talk.bispreview = false;
		return talk;
	}

	// an NPC-side check: dialoguecheck answers with the NPC flag, which newnpcquote resets
	static bool check(statemachinedialogue t, string name, bool bcheck, int icheck) { t.newnpcquote(); return t.dialoguecheck("check_npc " + name, bcheck, icheck, null); }

	[Fact]
	public void a_reward_is_read_back_under_its_own_name_in_both_tables()
	{
		var t = talk();
		t.givereward(false, "static_gold_seen", 3, false);
		t.givereward(false, "met_guard", 0, true);
		Assert.True(check(t, "static_gold_seen", true, 5));
		Assert.False(check(t, "static_gold_seen", true, 2));
		Assert.True(check(t, "met_guard", true, 0));
		t.bispreview = true;
		t.givereward(false, "met_king", 0, true);
		Assert.True(check(t, "met_king", false, 0));
	}

	[Fact]
	public void the_board_checks_read_banishment_unlocked_nodes_and_the_pressure_of_an_npc_pair()
	{
		var t = talk();
		walkmaster.oactivepc = new GameObject("Aldo");
		walkmaster.oactivepc.AddComponent<dialoguevalues>().bisbanished = true;
		Assert.True(check(t, "_banished", true, 0));
		t.binfluenceunlocked[4] = true;
		Assert.True(check(t, "_nodeunlocked", true, 4));
		Assert.False(check(t, "_nodeunlocked", true, 3));
		// pair 2 reads nodes 2 and 3, each only while unlocked
		var npc = new GameObject("Countess").AddComponent<convodeets>();
		npc.iintriguearraypos = 2;
		t.iinfluencenumbers[2] = 3; t.iinfluencenumbers[3] = 4;
		t.binfluenceunlocked[2] = true;
		t.newnpcquote();
		Assert.False(t.dialoguecheck("check_npc _pressure", true, 5, npc.gameObject));
		t.binfluenceunlocked[3] = true;
		t.newnpcquote();
		Assert.True(t.dialoguecheck("check_npc _pressure", true, 7, npc.gameObject));
	}

	[Fact]
	public void the_lasttag_check_needs_a_tag()
	{
		var t = talk();
		Assert.False(check(t, "_lasttag_bribe", true, 0));
		t.slasttag = "bribe";
		Assert.True(check(t, "_lasttag_bribe", true, 0));
		Assert.False(check(t, "_lasttag_threat", true, 0));
	}
}

/// <summary>A PlayMaker conversation with the Elder (tests/scenes/talk.json): its FSM calls statemachinedialogue.</summary>
public class ConversationTests
{
	static string reply(int n) => $"UI Root/Scroll/Replies/Reply {n}";
	static string text(int n) => SceneLoader.find(reply(n) + "/Reply Table/Reply Label").GetComponent<UILabel>().text;

	[Fact]
	public void a_conversation_opens_on_the_npc_shows_a_node_takes_a_reply_rewards_it_and_ends()
	{
		Run.scene("talk.json", "frames 2", "send Elder SendEvent Talk", "frames 1");
		var talk = GameObject.Find("A2 WalkTalkMaster").GetComponent<statemachinedialogue>();
		Assert.True(GameObject.Find("UI Root/Dialogue") && statemachinedialogue.bisindialogue);
		Assert.Equal("Rhea", GameObject.Find("UI Root/Dialogue/NPC Name").GetComponent<UILabel>().text);
		Assert.Equal("Aldo", GameObject.Find("UI Root/Dialogue/PC Name").GetComponent<UILabel>().text);
		Assert.Equal(GameObject.Find("Well").transform.position, walkmaster.vfocus);
		Assert.Equal("Welcome to the well, traveller.", GameObject.Find("UI Root/Dialogue/NPC Line").GetComponent<UILabel>().text);
		// the unmet check greys its reply, the null_ check hides "Ask Well", a PC out of the party greys its reply
		Assert.Equal(new[] { "Who are you? I am Aldo.", "[454941]We have met, haven't we?", "[454941]Tova, you ask her.", "[454941]How deep does it go?", "Farewell." }, new[] { 1, 2, 3, 4, 5 }.Select(text));
		Assert.Equal(6, SceneLoader.find(reply(5)).GetComponent<convobutton>().inode);

		string log = Run.more("click " + reply(1), "frames 2");
		Assert.Contains("event 'Choose Reply 1' from 'Greeting' to 'Introduce'", log);
		Assert.Equal("[A9A9A9]Who are you? I am Aldo.", talk.oldpclabelscript.text);
		Assert.Equal("We have met, haven't we?", text(2));
		Assert.Equal("Tell me of the well.", text(3));
		// the well's lore is a sequence: told once, then gone; its static reward is read back by "Ask Depth"
		Run.more("click " + reply(3), "frames 2");
		Assert.Equal("The well is older than the town.", GameObject.Find("UI Root/Dialogue/NPC Line").GetComponent<UILabel>().text);
		Assert.Equal(new[] { "Who are you? I am Aldo.", "We have met, haven't we?", "[454941]Tova, you ask her.", "How deep does it go?", "Farewell." }, new[] { 1, 2, 3, 4, 5 }.Select(text));

		Run.more("click " + reply(5), "frames 2");
		Assert.False(GameObject.Find("UI Root/Dialogue") || statemachinedialogue.bisindialogue || walkmaster.bviewfixed);
	}
}
