// Stand-in for PlayMaker (HutongGames.PlayMaker): an FSM of states, each with its actions and its
// event -> state transitions, built from data or from an FsmTemplate asset. Events move the machine
// at once and re-entrantly; a state whose actions have all finished sends FINISHED. It also holds
// PlayMaker's generic CallMethod and SetProperty actions, through which FSM data reaches the
// project's methods and fields. Each event and state change is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public string Category { get; }
		public ActionCategoryAttribute(string category) { Category = category; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class TooltipAttribute : Attribute
	{
		public string Text { get; }
		public TooltipAttribute(string text) { Text = text; }
	}

	[Serializable] public class NamedVariable { public string Name = ""; }
	[Serializable] public class FsmBool : NamedVariable { public bool Value; }
	[Serializable] public class FsmInt : NamedVariable { public int Value; }
	[Serializable] public class FsmString : NamedVariable { public string Value = ""; }

	[Serializable]
	public class FsmStateAction
	{
		[NonSerialized] internal Fsm fsm;
		[NonSerialized] internal FsmState state;
		[NonSerialized] bool finished;
		public FsmState State => state;
		public GameObject Owner => fsm?.Owner;
		public bool Finished => finished;
		public string Name => GetType().Name;
		internal void begin() { finished = false; }
		/// <summary>Marks the action done; once every action of the current state is, the state sends FINISHED.</summary>
		public void Finish()
		{
			if (finished) return;
			finished = true;
			fsm?.finished(state);
		}
		public virtual void Awake() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnExit() { }
	}

	[Serializable]
	public class FsmTransition
	{
		public string eventname = "", tostate = "";
	}

	[Serializable]
	public class FsmState
	{
		public string name = "";
		public FsmStateAction[] actions = new FsmStateAction[0];
		public List<FsmTransition> transitions = new List<FsmTransition>();
		public string Name => name;
	}

	[Serializable]
	public class Fsm
	{
		public string name = "FSM", startstate = "";
		public List<FsmState> states = new List<FsmState>();
		/// <summary>Transitions taken from any state.</summary>
		public List<FsmTransition> globaltransitions = new List<FsmTransition>();
		[NonSerialized] FsmState active;
		[NonSerialized] int entries;
		[NonSerialized] internal GameObject owner;

		public GameObject Owner => owner;
		public GameObject GameObject => owner;
		public string Name => name;
		public string ActiveStateName => active?.name ?? "";
		public FsmState GetState(string n) => states.FirstOrDefault(s => s.name == n);

		string who => (owner ? owner.name : "?") + " FSM";

		internal void start()
		{
			foreach (var s in states) foreach (var a in s.actions.Where(a => a != null)) { a.fsm = this; a.state = s; a.Awake(); }
			var first = GetState(startstate) ?? states.FirstOrDefault();
			if (first != null) enter(first);
		}

		/// <summary>Sends an event: the current state's transition for it (or a global one) is taken at once; unknown events are ignored.</summary>
		public void Event(string eventname)
		{
			var t = active?.transitions.FirstOrDefault(x => x.eventname == eventname) ?? globaltransitions.FirstOrDefault(x => x.eventname == eventname);
			var target = t != null ? GetState(t.tostate) : null;
			if (target == null) { Debug.Log(who + ": event '" + eventname + "' ignored in state '" + ActiveStateName + "'"); return; }
			Debug.Log(who + ": event '" + eventname + "' from '" + ActiveStateName + "' to '" + target.name + "'");
			exit();
			enter(target);
		}

		void exit()
		{
			var s = active;
			if (s == null) return;
			foreach (var a in s.actions.Where(a => a != null))
			{
				try { a.OnExit(); }
				catch (Exception ex) { Engine.report(ex, a, "OnExit"); }
			}
		}

		void enter(FsmState s)
		{
			active = s;
			int me = ++entries;
			foreach (var a in s.actions.Where(a => a != null)) a.begin();
			foreach (var a in s.actions.Where(a => a != null))
			{
				try { a.OnEnter(); }
				catch (Exception ex) { Engine.report(ex, a, "OnEnter"); }
				if (entries != me) return; // the action moved the machine
			}
			if (s.actions.Length == 0 || s.actions.All(a => a == null || a.Finished)) finished(s);
		}

		internal void finished(FsmState s)
		{
			if (s != active || s.actions.Any(a => a != null && !a.Finished)) return;
			if (s.transitions.Any(x => x.eventname == "FINISHED")) Event("FINISHED");
		}

		internal void update()
		{
			var s = active;
			if (s == null) return;
			foreach (var a in s.actions.Where(a => a != null && !a.Finished).ToArray())
			{
				if (active != s) return;
				try { a.OnUpdate(); }
				catch (Exception ex) { Engine.report(ex, a, "OnUpdate"); }
			}
		}
	}

	/// <summary>An FSM kept as an asset, which PlayMakerFSMs copy.</summary>
	public class FsmTemplate : ScriptableObject
	{
		public Fsm fsm = new Fsm();
	}

	/// <summary>PlayMaker's Call Method: calls a method of a component of the target (the owner when null) with arguments given as text.</summary>
	[Serializable]
	public class CallMethod : FsmStateAction
	{
		public GameObject target;
		public string behaviour = "", methodName = "";
		public string[] arguments = new string[0];
		public bool everyFrame;

		public override void OnEnter() { call(); if (!everyFrame) Finish(); }
		public override void OnUpdate() => call();

		void call()
		{
			var go = target ? target : Owner;
			var c = component(go, behaviour);
			var m = c?.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == arguments.Length);
			if (m == null) { Debug.LogError("CallMethod: no " + behaviour + "." + methodName + " with " + arguments.Length + " arguments on " + (go ? go.name : "null")); return; }
			var ps = m.GetParameters();
			object r;
			try { r = m.Invoke(c, arguments.Select((a, i) => Commands.parse(a, ps[i].ParameterType)).ToArray()); }
			catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
			if (r is System.Collections.IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
		}

		internal static Component component(GameObject go, string type) =>
			go ? go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == type || type == "") : null;
	}

	/// <summary>PlayMaker's Set Property: sets a field or property of a component of the target (the owner when null) to a value given as text.</summary>
	[Serializable]
	public class SetProperty : FsmStateAction
	{
		public GameObject target;
		public string behaviour = "", property = "", value = "";

		public override void OnEnter()
		{
			var go = target ? target : Owner;
			var c = CallMethod.component(go, behaviour);
			const BindingFlags any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			var f = c?.GetType().GetField(property, any);
			var p = c?.GetType().GetProperty(property, any);
			if (f != null) f.SetValue(c, Commands.parse(value, f.FieldType));
			else if (p != null) p.SetValue(c, Commands.parse(value, p.PropertyType));
			else Debug.LogError("SetProperty: no " + behaviour + "." + property + " on " + (go ? go.name : "null"));
			Finish();
		}
	}
}

/// <summary>The component that runs an FSM: its own, or a copy of its template's; started at Start, updated each frame.</summary>
public class PlayMakerFSM : MonoBehaviour
{
	public HutongGames.PlayMaker.Fsm fsm = new HutongGames.PlayMaker.Fsm();
	public HutongGames.PlayMaker.FsmTemplate fsmTemplate;
	[NonSerialized] bool started;

	public HutongGames.PlayMaker.Fsm Fsm { get { prepare(); return fsm; } }
	public string ActiveStateName => fsm.ActiveStateName;
	public void SendEvent(string eventname) => Fsm.Event(eventname);

	void prepare()
	{
		if (fsm.owner != null) return;
		if (fsmTemplate) fsm = Instantiate(fsmTemplate).fsm;
		fsm.owner = gameObject;
	}
	void Awake() => prepare();
	void Start() { if (!started) { started = true; fsm.start(); } }
	void Update() => fsm.update();
}
