/*
 * Tests for the intrigue board, banes and dialogue checks. Run.scene loads a JSON scene and plays
 * a script of commands such as frames, waits, clicks, hovers and sends, and Run.more goes on in
 * the same scene and returns its log. Some tests build components by hand and call their methods
 * directly. Others replay the Elder's conversation or the council board in talk.json and read the
 * UI labels back. Several statics are shared between classes, including walkmaster.oactivepc,
 * statemachinedialogue.oconversation and intriguetutemaster.bisintute, so a test sets any that it
 * depends on itself.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>intriguebaneevents: the banes a PC suffers on the intrigue board.</summary>
public class IntrigueBaneTests
{
	/// <summary>
	/// Each call makes a fresh bane on its own GameObject, with sbanename set so that held can
	/// report it by name.
	/// </summary>
	static intriguebane bane(string name) { var b = new GameObject(name).AddComponent<intriguebane>(); b.sbanename = name; return b; }
	/// <summary>
	/// An empty or destroyed slot converts to false under Unity's object test and reads as "", so
	/// the five slots can be compared as one array.
	/// </summary>
	static string[] held(dialoguevalues pc) => pc.banescripts.Select(b => b ? b.sbanename : "").ToArray();

	[Fact]
	public void sufferbane_upgrades_replaces_and_stops_counting_at_five()
	{
		Run.scene("start.json");
		var events = new GameObject("Board").AddComponent<intriguebaneevents>();
		var pc = new GameObject("PC").AddComponent<dialoguevalues>();
		intriguebane doubt = bane("Doubt"), shame = bane("Shame"), fear = bane("Fear"), dread = bane("Dread"), panic = bane("Panic");
		// These three plain banes fill slots 0 to 2 in the order they are suffered.
		foreach (var b in new[] { doubt, shame, fear }) events.sufferbane(b, pc);
		// panic drops doubt and fear, and the slots they leave are emptied
		panic.replacebanes[0] = doubt; panic.replacebanes[1] = fear;
		// Before this call the slots hold Doubt, Shame and Fear. Panic removes Doubt and Fear. The
		// expected result puts Shame first and Panic next, so the remaining banes are packed to
		// the front, the new bane goes at the end, and the count falls from 3 to 2.
		events.sufferbane(panic, pc);
		Assert.Equal(new[] { "Shame", "Panic", "", "", "" }, held(pc));
		Assert.Equal(2, pc.ibanecount);
		// dread powers shame up into fear, which replaces shame
		dread.powerupbanes[0] = shame; dread.upgradedbanes[0] = fear; dread.replacebanes[0] = shame;
		// Dread itself is not expected among the held banes. Shame goes, Panic moves forward and
		// Fear is appended, so the upgraded bane is held in place of the one suffered.
		events.sufferbane(dread, pc);
		Assert.Equal(new[] { "Panic", "Fear", "", "", "" }, held(pc));
		// Four more would make six, but the asserts expect the count to stop at 5, with Spite, the
		// last one, not held.
		foreach (var b in new[] { doubt, shame, bane("Guilt"), bane("Spite") }) events.sufferbane(b, pc);
		Assert.Equal(5, pc.ibanecount);
		Assert.Equal(new[] { "Panic", "Fear", "Doubt", "Shame", "Guilt" }, held(pc));
	}
}

/// <summary>statemachinedialogue's rewards and checks.</summary>
public class DialogueCheckTests
{
	/// <summary>
	/// Builds a minimal scene from inline JSON: a Convo object carrying variabledeets, and an
	/// inactive Talk object carrying statemachinedialogue.
	/// </summary>
	static statemachinedialogue talk()
	{
		SceneLoader.loadtext(@"{ ""objects"": [ { ""name"": ""Convo"", ""components"": [ {""type"": ""variabledeets""} ] },
			{ ""name"": ""Talk"", ""active"": false, ""components"": [ {""type"": ""statemachinedialogue""} ] } ] }");
		// The conversation object is a static that the checks read, so it is pointed at the Convo
		// object made here.
		statemachinedialogue.oconversation = GameObject.Find("Convo");
		// GameObject.Find does not return inactive objects, so the inactive Talk is found through
		// SceneLoader instead.
		var talk = SceneLoader.find("Talk").GetComponent<statemachinedialogue>();
		// Out of preview, givereward stores its value. The first test shows that a reward given
		// while in preview reads back as unset.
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
		// A stored 3 passes against 5 and fails against 2, so the numeric check compares the
		// stored value with icheck.
		Assert.True(check(t, "static_gold_seen", true, 5));
		Assert.False(check(t, "static_gold_seen", true, 2));
		Assert.True(check(t, "met_guard", true, 0));
		// In preview mode met_king is not recorded, so only the check for false passes.
		t.bispreview = true;
		t.givereward(false, "met_king", 0, true);
		Assert.True(check(t, "met_king", false, 0));
	}

	[Fact]
	public void the_board_checks_read_banishment_unlocked_nodes_and_the_pressure_of_an_npc_pair()
	{
		var t = talk();
		walkmaster.oactivepc = new GameObject("Aldo");
		// The banished check reads whichever PC is walkmaster.oactivepc.
		walkmaster.oactivepc.AddComponent<dialoguevalues>().bisbanished = true;
		Assert.True(check(t, "_banished", true, 0));
		t.binfluenceunlocked[4] = true;
		// The number passed as icheck selects the node index, so node 4 passes and node 3, still
		// locked, fails.
		Assert.True(check(t, "_nodeunlocked", true, 4));
		Assert.False(check(t, "_nodeunlocked", true, 3));
		// pair 2 reads nodes 2 and 3, each only while unlocked
		var npc = new GameObject("Countess").AddComponent<convodeets>();
		npc.iintriguearraypos = 2;
		t.iinfluencenumbers[2] = 3; t.iinfluencenumbers[3] = 4;
		t.binfluenceunlocked[2] = true;
		t.newnpcquote();
		// Only node 2 is unlocked, so the pressure is 3 and fails against 5.
		Assert.False(t.dialoguecheck("check_npc _pressure", true, 5, npc.gameObject));
		t.binfluenceunlocked[3] = true;
		t.newnpcquote();
		// With both nodes unlocked the pressure is 3 + 4 = 7, which passes against 7.
		Assert.True(t.dialoguecheck("check_npc _pressure", true, 7, npc.gameObject));
	}

	[Fact]
	public void the_lasttag_check_needs_a_tag()
	{
		var t = talk();
		// An empty slasttag fails; the name after "_lasttag_" must equal slasttag.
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
	/// <summary>
	/// Reads the text label under reply row n.
	/// </summary>
	static string text(int n) => SceneLoader.find(reply(n) + "/Reply Table/Reply Label").GetComponent<UILabel>().text;

	[Fact]
	public void a_conversation_opens_on_the_npc_shows_a_node_takes_a_reply_rewards_it_and_ends()
	{
		combatmaster.bisincombat = false; // statics outlive a scene: an earlier test may have left a fight running
		// Sending Talk to the Elder starts the FSM, and the frame that follows lets it draw the
		// first node.
		Run.scene("talk.json", "frames 2", "send Elder SendEvent Talk", "frames 1");
		var talk = GameObject.Find("A2 WalkTalkMaster").GetComponent<statemachinedialogue>();
		Assert.True(GameObject.Find("UI Root/Dialogue") && statemachinedialogue.bisindialogue);
		Assert.Equal("Rhea", GameObject.Find("UI Root/Dialogue/NPC Name").GetComponent<UILabel>().text);
		Assert.Equal("Aldo", GameObject.Find("UI Root/Dialogue/PC Name").GetComponent<UILabel>().text);
		// While talking, the view focus is set to the Well's position.
		Assert.Equal(GameObject.Find("Well").transform.position, walkmaster.vfocus);
		Assert.Equal("Welcome to the well, traveller.", GameObject.Find("UI Root/Dialogue/NPC Line").GetComponent<UILabel>().text);
		// the unmet check greys its reply, the null_ check hides "Ask Well", a PC out of the party greys hers
		Assert.Equal(new[] { "Who are you? I am Aldo.", "[454941]We have met, haven't we?", "[454941]Tova, you ask her.", "Mira, you ask her.", "[454941]How deep does it go?", "Farewell." }, new[] { 1, 2, 3, 4, 5, 6 }.Select(text));
		// The Farewell reply leads to node 7.
		Assert.Equal(7, SceneLoader.find(reply(6)).GetComponent<convobutton>().inode);

		// Clicking reply 1 fires Choose Reply 1, which moves the FSM from Greeting to Introduce.
		string log = Run.more("click " + reply(1), "frames 2");
		Assert.Contains("event 'Choose Reply 1' from 'Greeting' to 'Introduce'", log);
		// The chosen line moves to the old PC label under a colour prefix.
		Assert.Equal("[A9A9A9]Who are you? I am Aldo.", talk.oldpclabelscript.text);
		// The reply also sets the Hero's Animator Gesture parameter to 2.
		Assert.Equal(2, GameObject.Find("Hero").GetComponent<Animator>().GetInteger("Gesture"));
		Assert.Equal("We have met, haven't we?", text(2));
		// The rows are laid out again for the new node, and reply 3 now holds the well's lore.
		Assert.Equal("Tell me of the well.", text(3));
		// the well's lore is a sequence: told once, then gone; its static reward is read back by "Ask Depth"
		Run.more("click " + reply(3), "frames 2");
		Assert.Equal("The well is older than the town.", GameObject.Find("UI Root/Dialogue/NPC Line").GetComponent<UILabel>().text);
		// Once the lore has been told, "We have met" and "How deep" lose their grey prefix, and
		// the lore row is gone.
		Assert.Equal(new[] { "Who are you? I am Aldo.", "We have met, haven't we?", "[454941]Tova, you ask her.", "Mira, you ask her.", "How deep does it go?", "Farewell." }, new[] { 1, 2, 3, 4, 5, 6 }.Select(text));
		// Mira takes over
		Run.more("click " + reply(4), "frames 2");
		Assert.Equal(GameObject.Find("Mira"), walkmaster.oactivepc);
		// The combat panel's PC name follows the new active PC.
		Assert.Equal("Mira", GameObject.Find("C1 Combat Master/PC Name").GetComponent<UILabel>().text);

		Run.more("click " + reply(6), "frames 2");
		// Farewell removes the dialogue UI and clears both bisindialogue and bviewfixed.
		Assert.False(GameObject.Find("UI Root/Dialogue") || statemachinedialogue.bisindialogue || walkmaster.bviewfixed);
	}
}

/// <summary>
/// Exercises the dialogue component's text prototype, which builds nodes from lines of text that
/// start with command words.
/// </summary>
public class TextPrototypeTests
{
	[Fact]
	public void the_prototype_shows_its_first_node_through_its_commands()
	{
		Run.scene("talk.json", "frames 2");
		string label(string path) => SceneLoader.find("Prototype/" + path).GetComponent<UILabel>().text;
		Assert.Equal("Hello, GORDO BUMBLEHERO.", label("NPC Line"));
		Assert.Equal(new[] { "Who are you?", "Farewell." }, new[] { label("Reply 1/Line"), label("Reply 2/Line") });
		// Each reply button carries the node that it leads to.
		Assert.Equal(new[] { 1, 2 }, new[] { 1, 2 }.Select(n => SceneLoader.find($"Prototype/Reply {n}").GetComponent<convobutton>().inode));
		// A node with only two replies creates no third row.
		Assert.False(GameObject.Find("Prototype/Reply 3"));
		// Windows line endings split too, and a reply command with no node after it goes to node 0
		var proto = SceneLoader.find("Prototype").GetComponent<dialogue>();
		// The text below uses only these three prefixes.
		proto.scommands = new[] { "npc_c", "reply_npc", "reply_pcc" };
		proto.testtext.text = "node_0\r\nnpc_c Row on.\r\nreply_npc\r\nnode_1\r\nreply_pcc";
		proto.loaddialogue(1, "");
		Assert.Equal("Row on.", label("NPC Line"));
	}
}

/// <summary>The council's intrigue board in tests/scenes/talk.json: Hero, Mira and Bran against Lord Ash, Lady Wren and Father Oake.</summary>
public class IntrigueBoardTests
{
	static string reply(int n) => $"UI Root/Scroll/Replies/Reply {n}";
	static string label(string path) => SceneLoader.find("UI Root/" + path).GetComponent<UILabel>().text;
	static Vector3 at(string name) => GameObject.Find(name).transform.position;
	static statemachinedialogue board => GameObject.Find("A2 WalkTalkMaster").GetComponent<statemachinedialogue>();
	/// <summary>
	/// Convene is sent to the Council with frames before it, so the scene can settle, and frames
	/// after it, so the board can draw.
	/// </summary>
	static string[] convene = { "frames 2", "send Council SendEvent Convene", "frames 2" };

	[Fact]
	public void the_board_sets_up_walks_a_pc_to_a_pair_and_back_unlocks_a_node_switches_pc_and_ends_in_victory()
	{
		Run.scene("talk.json", convene);
		// Node 1 is still hidden behind the marked question mark, while nodes 0 and 6 show their
		// values.
		Assert.Equal(new[] { "1", "[b][ff0000]?[-][/b]", "3" }, new[] { 0, 1, 6 }.Select(i => label($"Intrigue/Node {i}")));
		Assert.Equal("Three voices, one purse.", label("Dialogue/NPC Intrigue"));
		Run.more("wait 4");
		// The wait lets Mira walk to her hub spot; the position is printed if the check fails.
		Assert.True(Vector3.Distance(at("Mira"), at("Hub 1")) < 1, at("Mira").ToString());
		// the Hero leaves the hub for Lord Ash's pair
		Run.more("click " + reply(1), "frames 2");
		// Slot 1 of intriguepcs is the seat at Lord Ash's pair, and the Hero now holds it.
		Assert.Equal(GameObject.Find("Hero"), board.intriguepcs[1]);
		// The Hero's portrait moves from board slot 0 to slot 6.
		Assert.True(GameObject.Find("UI Root/Intrigue/Portrait 6") && !GameObject.Find("UI Root/Intrigue/Portrait 0"));
		Assert.Equal(new[] { "Lord Ash", "Holds the purse.", "Doubt" }, new[] { "Dialogue/NPC Name", "Dialogue/NPC Intrigue", "Dialogue/Bane Label" }.Select(label));
		Run.more("wait 4");
		Assert.True(Vector3.Distance(at("Hero"), at("Lord Spot")) < 1, at("Hero").ToString());
		// the secret unlocks node 4, whose value shows a second later
		Run.more("click " + reply(2), "frames 2");
		// A newly unlocked node keeps its question mark for a moment before its value appears.
		Assert.Equal("[b][ff0000]?[-][/b]", label("Intrigue/Node 4"));
		Run.more("wait 1.2");
		Assert.Equal("5", label("Intrigue/Node 4"));
		// Reply 3 sends the Hero back: the seat is cleared, the portrait returns to slot 0, and
		// the wait lets him walk to Hub 0.
		Run.more("click " + reply(3), "frames 2", "wait 4");
		Assert.Null(board.intriguepcs[1]);
		Assert.True(GameObject.Find("UI Root/Intrigue/Portrait 0") && !GameObject.Find("UI Root/Intrigue/Portrait 6"));
		Assert.True(Vector3.Distance(at("Hero"), at("Hub 0")) < 1, at("Hero").ToString());
		// Mira takes the floor: her sheet and name
		Assert.Contains("'Hub PC Select' from 'Mira Speaks' to 'Hub'", Run.more("click " + reply(2), "frames 2"));
		Assert.Equal("Mira", label("Dialogue/PC Name"));
		Run.more("click " + reply(4), "frames 2");
		// Reply 4 ends the board in victory, which removes the dialogue UI and clears bisintrigue.
		Assert.Equal("YOU HAVE WON", label("Game Over/WinLose Label"));
		Assert.False(GameObject.Find("UI Root/Dialogue") || statemachinedialogue.bisintrigue);
	}

	[Fact]
	public void a_knack_previews_then_moves_influence_banes_the_pc_until_banished_and_a_creed_is_used_once()
	{
		// Convenes the board and sends the Hero to Lord Ash's pair before the knack is shown.
		Run.scene("talk.json", convene.Concat(new[] { "click " + reply(1), "frames 2" }).ToArray());
		// Flattery's weak knack: 2 from Lord Ash's node 6 to node 0
		Assert.Equal(new[] { "2?", "-2?" }, new[] { 0, 6 }.Select(i => label($"Intrigue/Node {i}/Preview")));
		Assert.Contains("Weak Effect!", label("Dialogue/Knack Summary"));
		// Reply 1 carries two knack buttons, Flattery and the Creed.
		Assert.Equal(new[] { "Flattery", "Creed" }, new[] { 0, 1 }.Select(k => label($"Scroll/Replies/Reply 1/Knack {k}")));
		// hovering a knack button shows its readout; its first press arms the reply, the second fires it
		Run.more("hover " + reply(1) + "/Knack 0 on");
		Assert.StartsWith("[b]Flattery[/b] (praise, Charm)", label("Knack Readout/Label"));
		Run.more("hover " + reply(1) + "/Knack 0 off", "click " + reply(1), "frames 1");
		// the armed knack does not fire while the intrigue tutorial runs
		intriguetutemaster.bisintute = true;
		Assert.DoesNotContain("Choose Reply", Run.more("click " + reply(1), "frames 1"));
		intriguetutemaster.bisintute = false;
		// With the tutorial off, the second press fires the reply.
		Assert.Contains("Choose Reply 1", Run.more("click " + reply(1), "frames 2"));
		// The node values change only after a delay: node 0 goes 1 + 2 = 3 and node 6 goes 3 − 2 =
		// 1.
		Assert.Equal("1", label("Intrigue/Node 0"));
		Run.more("wait 1.2");
		Assert.Equal(new[] { "3", "1" }, new[] { 0, 6 }.Select(i => label($"Intrigue/Node {i}")));
		var hero = GameObject.Find("Hero").GetComponent<dialoguevalues>();
		Assert.Equal("Doubt", hero.banescripts[0].sbanename);
		// The knack brought Lord Ash's bane Doubt into the Hero's slot 0.
		Assert.Equal(1, hero.ibanecount);
		Assert.Contains("Tooltip: [b]Doubt[/b]", Run.more("hover UI Root/PC Intrigue Root/Bane Slot 0 on"));
		Assert.Contains("THIS CREED IS FIRING RIGHT FWEAKING NAOWWW Vow", Run.more("send Hero/Vow firecreed"));
		// the creed goes once
		Run.more("click " + reply(1) + "/Knack 1", "click " + reply(1), "frames 1", "click " + reply(1), "frames 2");
		Assert.True(hero.busedcreed);
		Assert.False(GameObject.Find("UI Root/Scroll/Replies/Reply 1/Knack 1"));
		// the creed's "calm" tag is what Lord Ash rebukes: his bane and his rebuke
		Assert.Equal(new[] { "Doubt", "Doubt", "Scorn" }, hero.banescripts.Take(3).Select(b => b.sbanename));
		// each use brings Lord Ash's bane; a fifth banishes the Hero
		Assert.False(hero.bisbanished);
		// Three more rounds would add three banes to the three already held. The count stops at
		// five, and at five the Hero is banished.
		for (int i = 0; i < 3; i++) Run.more("click " + reply(1), "frames 1", "click " + reply(1), "frames 2");
		Assert.Equal(5, hero.ibanecount);
		Assert.True(hero.bisbanished);
	}

	[Fact]
	public void a_bane_pulling_harder_the_other_way_turns_a_knacks_transfer_round_and_replies_name_the_speaker()
	{
		Run.scene("talk.json", convene);
		var rift = new GameObject("Rift").AddComponent<intriguebane>();
		// A hand-made bane is put in the Hero's first slot, with a count of 1, so the knack's
		// preview is worked out against it.
		rift.ibanestats[0] = 3; rift.ibanesvalues[0] = 5;
		var hero = GameObject.Find("Hero").GetComponent<dialoguevalues>();
		hero.banescripts[0] = rift; hero.ibanecount = 1;
		Run.more("click " + reply(1), "frames 2");
		// Flattery's 2 from node 6 to node 0 against the bane's 5 back: 3 from node 0 to node 6, cut to the 1 node 0 holds
		Assert.Equal(new[] { "-1?", "1?" }, new[] { 0, 6 }.Select(i => label($"Intrigue/Node {i}/Preview")));
		// pcdialogue replaces $pcname with the PC's name and adds the line as the next reply row,
		// here row 4.
		board.pcdialogue("I am $pcname.", false);
		// The labels command dumps every label's path and text to the log.
		Assert.Contains("Replies/Reply 4/Reply Table/Reply Label: I am Aldo.", Run.more("labels"));
	}

	[Fact]
	public void the_board_tooltips_name_nodes_portraits_and_sheet_knacks_a_portrait_selects_and_the_scrollbar_scrolls()
	{
		// An earlier test can leave combat running, which is reset here before the scene loads.
		combatmaster.bisincombat = false;
		Run.scene("talk.json", convene);
		Assert.Contains("Tooltip: The purse.", Run.more("hover UI Root/Intrigue/Node 0 on"));
		Assert.Contains("Tooltip: Nobody knows yet.", Run.more("hover UI Root/Intrigue/Node 1 on"));
		Assert.Contains("Tooltip: [b]Mira[/b]", Run.more("hover UI Root/Intrigue/Portrait 1 on"));
		Assert.Contains("Tooltip: [b]Lord Ash:[/b] Holds the purse.", Run.more("hover UI Root/Intrigue/Portrait 3 on"));
		Assert.Contains("Tooltip: [b]Flattery[/b] (praise, Charm)", Run.more("hover UI Root/Sheet/Knack 0 on"));
		// a portrait's click selects its PC
		Run.more("click UI Root/Intrigue/Portrait 1");
		Assert.Equal(GameObject.Find("Mira"), walkmaster.oactivepc);
		// the reply scrollbar scrolls with the wheel and keeps the pointer on the GUI
		Run.more("hover UI Root/Scroll/Scrollbar on", "send UI Root/Scroll/Scrollbar OnScroll 0.25");
		Assert.Equal(0.75f, SceneLoader.find("UI Root/Scroll/Scrollbar").GetComponent<UIScrollBar>().value);
		// Hovering the scrollbar marks the pointer as over the GUI.
		Assert.True(walkmaster.bisOvergui);
	}

	[Fact]
	public void the_defeated_check_passes_only_once_every_party_pc_is_banished()
	{
		Run.scene("talk.json", convene);
		// newnpcquote resets the NPC flag before each check.
		bool defeated() { board.newnpcquote(); return board.dialoguecheck("check_npc _defeated", true, 0, null); }
		foreach (var pc in new[] { "Hero", "Mira" }) GameObject.Find(pc).GetComponent<dialoguevalues>().bisbanished = true;
		// Two of the three party PCs banished is not enough.
		Assert.False(defeated());
		GameObject.Find("Bran").GetComponent<dialoguevalues>().bisbanished = true;
		Assert.True(defeated());
	}

	[Fact]
	public void a_knacks_stat_1_pairs_depend_on_the_speaking_npcs_place()
	{
		Run.scene("start.json");
		// Every node is open, so no target pair is filtered out.
		bool[] open = Enumerable.Repeat(true, 10).ToArray();
		// Each speaking place is listed with the node pairs expected for it; place 3 yields only
		// two pairs.
		foreach (var (place, pairs) in new[] { (1, new[] { 6, 0, 7, 1 }), (2, new[] { 6, 2, 8, 3 }), (3, new[] { 7, 4 }) })
		{
			var npc = new GameObject("Speaker").AddComponent<convodeets>();
			npc.iintriguearraypos = place;
			// knacktargets finds the speaking NPC through this static.
			statemachinedialogue.onpc = npc.gameObject;
			var found = new GameObject("Board").AddComponent<intrigueevents>().knacktargets(1, 0, open);
			// The result is a 2-D array whose column i holds one pair in rows 0 and 1; the first
			// columns are flattened into the expected order.
			Assert.Equal(pairs, Enumerable.Range(0, pairs.Length / 2).SelectMany(i => new[] { found[0, i], found[1, i] }));
		}
	}
}
