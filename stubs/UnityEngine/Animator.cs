// Stand-in for Mecanim: the Animator with its parameters, a controller given as data (states with
// length, loop, root-motion speed and StateMachineBehaviours; transitions on conditions, from any
// state or on exit time), the behaviours' messages, root motion and MatchTarget.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
	public enum AnimatorConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7 }
	public enum AvatarTarget { Root, Body, LeftFoot, RightFoot, LeftHand, RightHand }

	public struct MatchTargetWeightMask
	{
		public Vector3 positionXYZWeight;
		public float rotationWeight;
		public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight) { this.positionXYZWeight = positionXYZWeight; this.rotationWeight = rotationWeight; }
	}

	[Serializable]
	public class AnimatorControllerParameter
	{
		public string name = "";
		public AnimatorControllerParameterType valuetype = AnimatorControllerParameterType.Bool;
		public float defaultFloat;
		public int defaultInt;
		public bool defaultBool;
	}

	/// <summary>A state: its length in seconds, whether it loops, the forward speed its root motion gives, and its behaviours.</summary>
	[Serializable]
	public class AnimatorStateData
	{
		public string name = "", tag = "";
		public float length = 1, speed = 1, rootspeed;
		/// <summary>A float parameter that turns the root (degrees a second = value * turnrate), as a locomotion blend does.</summary>
		public string turnparameter = "";
		public float turnrate = 1;
		public bool loop;
		public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
	}

	[Serializable]
	public class AnimatorConditionData
	{
		public string parameter = "";
		public AnimatorConditionMode mode = AnimatorConditionMode.If;
		public float threshold;
	}

	/// <summary>A transition from a state (or "Any"), on all its conditions and, with hasexittime, once the state's normalized time reaches exittime.</summary>
	[Serializable]
	public class AnimatorTransitionData
	{
		public string from = "", to = "";
		public List<AnimatorConditionData> conditions = new List<AnimatorConditionData>();
		public bool hasexittime;
		public float exittime = 1, duration;
	}

	public class RuntimeAnimatorController : Object
	{
		public string defaultstate = "";
		public List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
		public List<AnimatorStateData> states = new List<AnimatorStateData>();
		public List<AnimatorTransitionData> transitions = new List<AnimatorTransitionData>();
	}

	public struct AnimatorStateInfo
	{
		internal string name, tagname;
		public float normalizedTime, length, speed;
		public bool loop;
		public bool IsName(string n) => n == name || n == "Base Layer." + name;
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		class running { public AnimatorStateData data; public float time; public StateMachineBehaviour[] behaviours; }

		public RuntimeAnimatorController runtimeAnimatorController;
		public bool applyRootMotion;
		public float speed = 1;
		[NonSerialized] Dictionary<string, object> values = new Dictionary<string, object>();
		[NonSerialized] Dictionary<AnimatorStateData, StateMachineBehaviour[]> instances;
		[NonSerialized] running current, next;
		[NonSerialized] float fade, fadetime;
		[NonSerialized] bool started;
		[NonSerialized] Vector3? matchpos;
		[NonSerialized] Quaternion matchrot;
		[NonSerialized] MatchTargetWeightMask matchmask;
		[NonSerialized] float matchstart, matchend;
		[NonSerialized] Vector3 matchfrompos;
		[NonSerialized] Quaternion matchfromrot;
		[NonSerialized] bool matchbegun;

		public Vector3 deltaPosition { get; private set; }
		public Quaternion deltaRotation { get; private set; } = Quaternion.identity;
		/// <summary>
		/// The rootPosition and rootRotation setters ignore the value in this stub, while Unity's
		/// Animator keeps an assigned root position or rotation.
		/// </summary>
		public Vector3 rootPosition { get => transform.position + deltaPosition; set { } }
		public Quaternion rootRotation { get => transform.rotation * deltaRotation; set { } }

		// ---- parameters ----
		void set(string n, object v) { values[n] = v; }
		object get(string n)
		{
			if (values.TryGetValue(n, out var v)) return v;
			var p = runtimeAnimatorController ? runtimeAnimatorController.parameters.FirstOrDefault(x => x.name == n) : null;
			if (p == null) return null;
			return p.valuetype == AnimatorControllerParameterType.Float ? p.defaultFloat : p.valuetype == AnimatorControllerParameterType.Int ? p.defaultInt : (object)p.defaultBool;
		}
		/// <summary>
		/// The Set methods store any parameter name, even one the controller does not declare, and
		/// the Get methods later return it. Unity's Animator instead warns that the parameter does
		/// not exist and keeps nothing.
		/// </summary>
		public void SetBool(string n, bool v) => set(n, v);
		public bool GetBool(string n) => get(n) is bool b && b;
		public void SetInteger(string n, int v) => set(n, v);
		public int GetInteger(string n) => get(n) is int i ? i : 0;
		public void SetFloat(string n, float v) => set(n, v);
		/// <summary>Moves the float toward the value as a critically damped step over dampTime.</summary>
		public void SetFloat(string n, float v, float damptime, float dt) => set(n, damptime <= 0 ? v : GetFloat(n) + (v - GetFloat(n)) * Mathf.Clamp01(dt / damptime));
		public float GetFloat(string n) => get(n) is float f ? f : 0;
		public void SetTrigger(string n) => set(n, true);

		// ---- states ----
		StateMachineBehaviour[] behavioursof(AnimatorStateData s)
		{
			if (instances == null)
			{
				instances = new Dictionary<AnimatorStateData, StateMachineBehaviour[]>();
				if (runtimeAnimatorController)
					foreach (var st in runtimeAnimatorController.states)
						instances[st] = st.behaviours.Where(b => b).Select(b => Instantiate(b)).ToArray();
			}
			return instances.TryGetValue(s, out var r) ? r : new StateMachineBehaviour[0];
		}

		public T[] GetBehaviours<T>() where T : StateMachineBehaviour
		{
			if (!runtimeAnimatorController) return new T[0];
			return runtimeAnimatorController.states.SelectMany(behavioursof).OfType<T>().ToArray();
		}

		AnimatorStateInfo info(running r) => r == null ? default : new AnimatorStateInfo
		{
			name = r.data.name, tagname = r.data.tag, length = r.data.length, speed = r.data.speed, loop = r.data.loop,
			normalizedTime = r.data.length > 0 ? r.time / r.data.length : 1
		};
		/// <summary>
		/// The layer argument here and in IsInTransition is ignored, and the stub's single state
		/// machine answers. Unity's Animator reads the layer at that index.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => info(current);
		public bool IsInTransition(int layer) => next != null;

		void each(running r, Action<StateMachineBehaviour, AnimatorStateInfo> a)
		{
			if (r == null) return;
			foreach (var b in r.behaviours)
			{
				try { a(b, info(r)); }
				catch (Exception ex) { Engine.report(ex, b, "state " + r.data.name); }
				if (!this) return;
			}
		}

		void enter(AnimatorStateData s, float duration)
		{
			var r = new running { data = s, behaviours = behavioursof(s) };
			if (duration <= 0 || current == null)
			{
				var old = current;
				next = null;
				current = r;
				each(old, (b, i) => b.OnStateExit(this, i, 0));
				each(r, (b, i) => b.OnStateEnter(this, i, 0));
			}
			else
			{
				next = r; fade = 0; fadetime = duration;
				each(r, (b, i) => b.OnStateEnter(this, i, 0));
			}
		}

		AnimatorStateData find(string n) => runtimeAnimatorController ? runtimeAnimatorController.states.FirstOrDefault(s => s.name == n) : null;

		bool holds(AnimatorConditionData c)
		{
			var v = get(c.parameter);
			switch (c.mode)
			{
				case AnimatorConditionMode.If: return v is bool b && b;
				case AnimatorConditionMode.IfNot: return !(v is bool b2 && b2);
				case AnimatorConditionMode.Greater: return Convert.ToSingle(v ?? 0f) > c.threshold;
				case AnimatorConditionMode.Less: return Convert.ToSingle(v ?? 0f) < c.threshold;
				case AnimatorConditionMode.Equals: return Convert.ToSingle(v ?? 0f) == c.threshold;
				default: return Convert.ToSingle(v ?? 0f) != c.threshold;
			}
		}

		bool cantransition()
		{
			var ctl = runtimeAnimatorController;
			var from = next ?? current;
			foreach (var t in ctl.transitions.Where(t => t.from == "Any").Concat(ctl.transitions.Where(t => t.from == from.data.name)))
			{
				if (t.from == "Any" && t.to == from.data.name) continue;
				if (t.conditions.Count == 0 && !t.hasexittime) continue;
				if (t.hasexittime && from.time / Math.Max(from.data.length, 1e-5f) < t.exittime) continue;
				if (!t.conditions.All(holds)) continue;
				var s = find(t.to);
				if (s == null) continue;
				foreach (var c in t.conditions)
				{
					var p = ctl.parameters.FirstOrDefault(x => x.name == c.parameter);
					if (p != null && p.valuetype == AnimatorControllerParameterType.Trigger) values[c.parameter] = false;
				}
				if (next != null) finishfade();
				enter(s, t.duration);
				return true;
			}
			return false;
		}

		void finishfade()
		{
			var old = current;
			current = next; next = null;
			each(old, (b, i) => b.OnStateExit(this, i, 0));
		}

		/// <summary>One frame of the state machine, root motion and target matching.</summary>
		internal void tick()
		{
			deltaPosition = Vector3.zero; deltaRotation = Quaternion.identity;
			var ctl = runtimeAnimatorController;
			if (!ctl || ctl.states.Count == 0) return;
			if (!started)
			{
				started = true;
				enter(find(ctl.defaultstate) ?? ctl.states[0], 0);
				if (!this) return;
			}
			float dt = Time.deltaTime * speed;
			current.time += dt * current.data.speed;
			if (next != null)
			{
				next.time += dt * next.data.speed;
				fade += dt;
				if (fade >= fadetime) finishfade();
			}
			for (int guard = 0; guard < 4 && this && cantransition(); guard++) { }
			if (!this || current == null) return;
			each(current, (b, i) => b.OnStateUpdate(this, i, 0));
			each(next, (b, i) => b.OnStateUpdate(this, i, 0));
			if (!this) return;
			var motion = next ?? current;
			if (motion.data.rootspeed != 0) deltaPosition = transform.forward * motion.data.rootspeed * dt;
			if (motion.data.turnparameter != "") deltaRotation = Quaternion.AngleAxis(GetFloat(motion.data.turnparameter) * motion.data.turnrate * dt, Vector3.up);
			match();
			bool handled = false;
			foreach (var c in GetComponents<MonoBehaviour>())
				if (Engine.findmethod(c.GetType(), "OnAnimatorMove", false) != null) { handled = true; Engine.call(c, "OnAnimatorMove"); }
			if (!handled && applyRootMotion) transform.position += deltaPosition;
		}

		/// <summary>
		/// The target argument is ignored: this stub moves the object's own transform toward the
		/// position and rotation. Unity's MatchTarget instead brings the named body part, such as a
		/// hand or foot, to them.
		/// </summary>
		public void MatchTarget(Vector3 pos, Quaternion rot, AvatarTarget target, MatchTargetWeightMask mask, float start, float end)
		{
			matchpos = pos; matchrot = rot; matchmask = mask; matchstart = start; matchend = Math.Max(end, start + 1e-4f); matchbegun = false;
		}

		void match()
		{
			if (!matchpos.HasValue || current == null) return;
			float nt = info(current).normalizedTime % 1f;
			if (!matchbegun)
			{
				if (nt < matchstart) return;
				matchbegun = true; matchfrompos = transform.position; matchfromrot = transform.rotation;
			}
			float k = Mathf.Clamp01((nt - matchstart) / (matchend - matchstart));
			if (nt < matchstart) k = 1;
			place(k);
			deltaPosition = Vector3.zero;
			if (k >= 1) matchpos = null;
		}

		void place(float k)
		{
			var goal = Vector3.Lerp(matchfrompos, matchpos.Value, k);
			var w = matchmask.positionXYZWeight;
			var p = transform.position;
			transform.position = new Vector3(Mathf.Lerp(p.x, goal.x, w.x), Mathf.Lerp(p.y, goal.y, w.y), Mathf.Lerp(p.z, goal.z, w.z));
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Slerp(matchfromrot, matchrot, k), matchmask.rotationWeight);
		}

		/// <summary>As in Unity, a disabled or deactivated Animator starts again from its default state and parameter defaults.</summary>
		void OnDisable() { values.Clear(); current = next = null; matchpos = null; started = false; }

		[ModuleInitializer]
		internal static void hook()
		{
			Engine.afterupdate += () => { foreach (var a in FindObjectsOfType<Animator>()) if (a.isActiveAndEnabled) a.tick(); };
		}
	}
}
