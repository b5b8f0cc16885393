// Stand-in for the Pixel Crushers Dialogue System: Lua (through the MoonSharp package) with the
// Variable, Actor and Quest tables, the quest log, a dialogue database given as data, and the
// dialogue manager that runs conversations (lines printed, responses offered for the host's
// `respond N`) and barks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using MoonSharp.Interpreter;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
	public enum QuestState { Unassigned = 0, Active = 1, Success = 2, Failure = 4, Abandoned = 8, Grantable = 16, ReturnToNPC = 32 }

	[Serializable] public class Actor { public int id; public string name = ""; public bool isplayer; }
	[Serializable] public class Quest { public string name = "", state = "unassigned"; public string[] entries = new string[0]; }
	[Serializable] public class Variable { public string name = "", value = ""; }

	/// <summary>An entry: said by its actor; offered when its Lua condition holds; its Lua script runs when said; links name the ids that follow.</summary>
	[Serializable]
	public class DialogueEntry
	{
		public int id;
		public string actor = "", text = "", condition = "", script = "";
		public int[] links = new int[0];
	}

	/// <summary>A conversation; entry 0 is its start and says nothing.</summary>
	[Serializable]
	public class Conversation
	{
		public string title = "";
		public List<DialogueEntry> entries = new List<DialogueEntry>();
		public DialogueEntry entry(int id) => entries.FirstOrDefault(e => e.id == id);
	}

	public class DialogueDatabase : ScriptableObject
	{
		public List<Actor> actors = new List<Actor>();
		public List<Quest> items = new List<Quest>();
		public List<Variable> variables = new List<Variable>();
		public List<Conversation> conversations = new List<Conversation>();
	}

	/// <summary>The scene component that loads its database into the dialogue manager.</summary>
	public class DialogueSystemController : MonoBehaviour
	{
		public DialogueDatabase initialDatabase;
		void Awake() { DialogueManager.masterDatabase = initialDatabase; DialogueManager.load(); }
	}

	public static class Lua
	{
		static Script script;
		internal static Script env
		{
			get
			{
				if (script != null) return script;
				script = new Script(CoreModules.Preset_SoftSandbox);
				script.DoString("Variable = {} Actor = {} Item = {} Quest = Item");
				return script;
			}
		}
		internal static void reset() { script = null; }

		public struct Result
		{
			readonly DynValue v;
			internal Result(DynValue v) { this.v = v ?? DynValue.Nil; }
			public bool AsBool => v.CastToBool();
			public string AsString => v.Type == DataType.Nil || v.Type == DataType.Void ? "" : v.Type == DataType.String ? v.String : v.ToPrintString();
			public override string ToString() => AsString;
		}

		public static Result NoResult => new Result(DynValue.Nil);

		public static Result Run(string code, bool debug, bool allowExceptions)
		{
			if (string.IsNullOrWhiteSpace(code)) return NoResult;
			try { return new Result(env.DoString(code)); }
			catch (InterpreterException ex)
			{
				Debug.LogError("Lua: " + ex.DecoratedMessage + " in: " + code);
				if (allowExceptions) throw;
				return NoResult;
			}
		}

		/// <summary>True when the condition is empty or holds.</summary>
		public static bool IsTrue(string condition) => string.IsNullOrWhiteSpace(condition) || Run("return " + condition, false, false).AsBool;

		/// <summary>Makes a C# method callable from Lua under the name, its arguments converted to its parameter types.</summary>
		public static void RegisterFunction(string name, object target, MethodInfo method)
		{
			if (method == null) { Debug.LogError("Lua.RegisterFunction: no method for " + name); return; }
			env.Globals[name] = DynValue.NewCallback((ctx, args) =>
			{
				var ps = method.GetParameters();
				var values = ps.Select((p, i) => i < args.Count ? args[i].ToObject(p.ParameterType) : null).ToArray();
				return DynValue.FromObject(env, method.Invoke(target, values));
			});
		}

		internal static string key(string name) => new string((name ?? "").Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
		internal static Table table(string kind, string name, bool create)
		{
			var t = env.Globals.Get(kind).Table;
			var e = t.Get(key(name));
			if (e.Type == DataType.Table) return e.Table;
			if (!create) return null;
			var n = new Table(env);
			t[key(name)] = n;
			return n;
		}
	}

	public static class DialogueLua
	{
		public static void SetVariable(string name, object value) => Lua.env.Globals.Get("Variable").Table[Lua.key(name)] = DynValue.FromObject(Lua.env, value);
		public static Lua.Result GetVariable(string name) => new Lua.Result(Lua.env.Globals.Get("Variable").Table.Get(Lua.key(name)));
		public static void SetActorField(string actor, string field, object value) => Lua.table("Actor", actor, true)[field] = DynValue.FromObject(Lua.env, value);
		public static void SetQuestField(string quest, string field, object value) => Lua.table("Item", quest, true)[field] = DynValue.FromObject(Lua.env, value);
		/// <summary>
		/// The third argument to Lua.table is true, so reading a field of an unknown quest creates
		/// an empty Item entry for it, and IsQuestExists then reports the quest as existing; the
		/// Dialogue System does not add a quest when one of its fields is read.
		/// </summary>
		public static Lua.Result GetQuestField(string quest, string field) => new Lua.Result(Lua.table("Item", quest, true).Get(field));
	}

	public static class QuestLog
	{
		/// <summary>
		/// Writes each state as its lowercased enum name, so ReturnToNPC is stored as
		/// "returntonpc", whereas the Dialogue System writes "returnToNPC"; the state function
		/// below reads it back either way because it compares lowercased text.
		/// </summary>
		static string text(QuestState s) => s.ToString().ToLowerInvariant();
		static QuestState state(string s) => Enum.GetValues(typeof(QuestState)).Cast<QuestState>().FirstOrDefault(q => text(q) == (s ?? "").ToLowerInvariant());
		public static bool IsQuestExists(string quest) => Lua.table("Item", quest, false) != null;
		public static void SetQuestState(string quest, QuestState s) => DialogueLua.SetQuestField(quest, "State", text(s));
		public static QuestState GetQuestState(string quest) => state(DialogueLua.GetQuestField(quest, "State").AsString);
		public static void SetQuestEntryState(string quest, int entry, QuestState s) => DialogueLua.SetQuestField(quest, "Entry_" + entry + "_State", text(s));
		/// <summary>Turns tracking on or off for a quest that exists.</summary>
		public static void SetQuestTracking(string quest, bool on)
		{
			if (!IsQuestExists(quest)) { Debug.LogWarning("Dialogue System: no quest named " + quest); return; }
			DialogueLua.SetQuestField(quest, "Track", on);
		}
		public static bool IsQuestTrackingEnabled(string quest) => IsQuestExists(quest) && DialogueLua.GetQuestField(quest, "Track").AsBool;
	}

	/// <summary>Names the actor whose lines this object speaks.</summary>
	public class OverrideActorName : MonoBehaviour
	{
		public string overrideName = "";
		public string GetName() => string.IsNullOrEmpty(overrideName) ? name : overrideName;
	}

	/// <summary>A line as it is said, sent with OnConversationLine.</summary>
	public class Subtitle
	{
		public string speaker = "", text = "";
		public Transform speakerTransform;
		public DialogueEntry dialogueEntry;
	}

	/// <summary>Starts its conversation between actor and conversant when a collider enters it.</summary>
	public class ConversationTrigger : MonoBehaviour
	{
		public string conversation = "";
		public Transform actor, conversant;
		void OnTriggerEnter(Collider other)
		{
			if (DialogueManager.IsConversationActive) return;
			DialogueManager.StartConversation(conversation, actor ? actor : other.transform, conversant ? conversant : transform);
		}
	}

	public static class DialogueManager
	{
		public static DialogueDatabase masterDatabase;
		static Conversation current;
		static Transform actor, conversant;
		static List<DialogueEntry> offered = new List<DialogueEntry>();

		public static bool IsConversationActive => current != null;

		[ModuleInitializer]
		internal static void hook()
		{
			Engine.onreset += () => { masterDatabase = null; current = null; actor = conversant = null; offered.Clear(); Lua.reset(); };
			Commands.extra["respond"] = n =>
			{
				if (current == null || offered.Count == 0) { Debug.Log("respond: no conversation"); return; }
				int i = int.Parse(n) - 1;
				if (i < 0 || i >= offered.Count) { Debug.Log("respond: no response " + n); return; }
				say(offered[i]);
				Commands.step();
			};
		}

		/// <summary>Puts the database's actors, quests and variables into Lua.</summary>
		internal static void load()
		{
			if (!masterDatabase) return;
			foreach (var a in masterDatabase.actors) DialogueLua.SetActorField(a.name, "Name", a.name);
			foreach (var q in masterDatabase.items) { DialogueLua.SetQuestField(q.name, "Name", q.name); DialogueLua.SetQuestField(q.name, "State", q.state); }
			foreach (var v in masterDatabase.variables)
			{
				object val = v.value;
				if (bool.TryParse(v.value, out var b)) val = b;
				else if (double.TryParse(v.value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d)) val = d;
				DialogueLua.SetVariable(v.name, val);
			}
		}

		static Conversation find(string title) => masterDatabase ? masterDatabase.conversations.FirstOrDefault(c => c.title == title) : null;
		static bool isplayer(DialogueEntry e) => masterDatabase.actors.Any(a => a.name == e.actor && a.isplayer);

		static string speaker(DialogueEntry e)
		{
			var t = isplayer(e) ? actor : conversant;
			var o = t ? t.GetComponent<OverrideActorName>() : null;
			return o ? o.GetName() : e.actor;
		}

		public static void StartConversation(string title, Transform actortransform, Transform conversanttransform)
		{
			var c = find(title);
			if (c == null) { Debug.LogWarning("Dialogue System: no conversation " + title); return; }
			current = c; actor = actortransform; conversant = conversanttransform;
			Debug.Log("Conversation '" + title + "' starts");
			notify("OnConversationStart", actor);
			follow(c.entry(0));
		}

		public static void StopConversation()
		{
			if (current == null) return;
			Debug.Log("Conversation '" + current.title + "' ends");
			var a = actor;
			current = null; offered.Clear();
			notify("OnConversationEnd", a);
		}

		static void notify(string message, object arg)
		{
			foreach (var t in new[] { actor, conversant }.Where(t => t).Distinct())
				Engine.sendmessage(t.gameObject, message, arg, true, SendMessageOptions.DontRequireReceiver);
		}

		static void say(DialogueEntry e)
		{
			offered.Clear();
			if (e.text != "")
			{
				Debug.Log(speaker(e) + ": " + e.text);
				notify("OnConversationLine", new Subtitle { speaker = speaker(e), text = e.text, speakerTransform = isplayer(e) ? actor : conversant, dialogueEntry = e });
			}
			Lua.Run(e.script, false, false);
			if (current != null) follow(e);
		}

		/// <summary>The first valid NPC line is said; valid PC lines are offered as numbered responses; with none, the conversation ends.</summary>
		static void follow(DialogueEntry from)
		{
			var valid = (from?.links ?? new int[0]).Select(current.entry).Where(e => e != null && Lua.IsTrue(e.condition)).ToList();
			var npc = valid.FirstOrDefault(e => !isplayer(e));
			if (npc != null) { say(npc); return; }
			if (valid.Count == 0) { StopConversation(); return; }
			offered = valid;
			for (int i = 0; i < valid.Count; i++) Debug.Log("  " + (i + 1) + ". " + valid[i].text);
		}

		/// <summary>The speaker says the first line of the conversation whose condition holds.</summary>
		public static void Bark(string title, Transform speakertransform) => Bark(title, speakertransform, null);
		/// <summary>
		/// Always barks the first linked line whose condition holds, logs it and runs its script,
		/// but shows nothing on screen and ignores the listener; the Dialogue System shows barks
		/// through its bark UI and can pick among the valid lines according to its bark order
		/// setting.
		/// </summary>
		public static void Bark(string title, Transform speakertransform, Transform listener)
		{
			var c = find(title);
			if (c == null) { Debug.LogWarning("Dialogue System: no conversation " + title + " to bark"); return; }
			var e = (c.entry(0)?.links ?? new int[0]).Select(c.entry).FirstOrDefault(x => x != null && Lua.IsTrue(x.condition));
			if (e == null) return;
			var o = speakertransform ? speakertransform.GetComponent<OverrideActorName>() : null;
			Debug.Log("Bark " + (o ? o.GetName() : speakertransform ? speakertransform.name : e.actor) + ": " + e.text);
			Lua.Run(e.script, false, false);
		}

		/// <summary>
		/// Only logs the message; the Dialogue System shows alerts through its dialogue UI.
		/// </summary>
		public static void ShowAlert(string message) => Debug.Log("Alert: " + message);
		/// <summary>
		/// The duration is ignored here; in the Dialogue System it sets how long the alert stays on
		/// screen.
		/// </summary>
		public static void ShowAlert(string message, float duration) => ShowAlert(message);
		/// <summary>
		/// Logs each tracked quest and its state instead of refreshing any quest tracker display as
		/// the Dialogue System does.
		/// </summary>
		public static void SendUpdateTracker()
		{
			foreach (var q in masterDatabase ? masterDatabase.items : new List<Quest>())
				if (QuestLog.IsQuestTrackingEnabled(q.name)) Debug.Log("Quest tracker: " + q.name + " (" + QuestLog.GetQuestState(q.name).ToString().ToLowerInvariant() + ")");
		}
	}
}
