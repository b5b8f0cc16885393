// Stand-in for the Unity player loop: the scene's objects, the lifecycle messages, coroutines,
// SendMessage, Instantiate's deep clone and deferred Destroy. The host and the tests drive
// it with Engine.frame(); Time advances by a fixed step each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class state { public bool awake, started, enablesent; }
		internal class routine
		{
			public MonoBehaviour owner; public IEnumerator root; public string method; public Coroutine handle;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait; public float until; public int frame;
		}

		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Object> assets = new List<Object>();
		static List<Component> all = new List<Component>();
		static Dictionary<Component, state> states = new Dictionary<Component, state>();
		static List<routine> routines = new List<routine>();
		static List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static float fixedclock;

		/// <summary>Hooks for the other stand-ins: physics after each fixed step, input and GUI around the frame.</summary>
		public static event Action fixedstep, beforeupdate, afterupdate, aftergui, endofframe, onreset;
		/// <summary>Called for each behaviour's OnGUI, so that the IMGUI stand-in can wrap it.</summary>
		public static Action<Action> guicall = a => a();
		public static bool quitrequested;
		/// <summary>Set by the scene loader: what Application.LoadLevel(0) reloads.</summary>
		public static Action reloadscene;

		/// <summary>Clears the scene, assets, timers and stored preferences, as a new run of the game.</summary>
		public static void reset()
		{
			foreach (var go in scene.ToArray()) go.destroyed = true;
			scene.Clear(); assets.Clear(); all.Clear(); states.Clear(); routines.Clear(); doomed.Clear();
			fixedclock = 0; quitrequested = false; reloadscene = null;
			// Each reset seeds Random with 0 and deletes all PlayerPrefs, so every run starts the
			// same way. The Unity player instead seeds Random differently on each run and keeps
			// PlayerPrefs from one run to the next.
			Time.reset(); Random.InitState(0); PlayerPrefs.DeleteAll(); Resources.registry.Clear(); Input.reset();
			onreset?.Invoke();
		}

		public static void frames(int n) { for (int i = 0; i < n && !quitrequested; i++) frame(); }
		public static void seconds(float s) { frames(Math.Max(1, (int)Math.Ceiling(s / Time.frameDeltaTime - 1e-4))); }

		public static void frame()
		{
			Time.advance();
			beforeupdate?.Invoke();
			foreach (var c in all.ToArray())
				if (c is MonoBehaviour b && states.TryGetValue(b, out var s) && s.awake && !s.started && b.isActiveAndEnabled)
				{
					s.started = true;
					call(b, "Start");
				}
			fixedclock += Time.deltaTime;
			while (fixedclock >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedclock -= Time.fixedDeltaTime;
				message("FixedUpdate");
				fixedstep?.Invoke();
				resume(w => w is WaitForFixedUpdate);
			}
			message("Update");
			resume(w => !(w is WaitForEndOfFrame || w is WaitForFixedUpdate) && (!(w is Coroutine c) || c.done) && (!(w is CustomYieldInstruction y) || !y.keepWaiting));
			afterupdate?.Invoke();
			message("LateUpdate");
			// OnGUI is called here once per started, active and enabled behaviour in each frame.
			// Unity calls OnGUI several times a frame: at least once for layout and once for
			// repaint, plus once for each input event.
			foreach (var c in all.ToArray())
				if (c is MonoBehaviour b && b.isActiveAndEnabled && states.TryGetValue(b, out var s) && s.started && findmethod(b.GetType(), "OnGUI", false) != null)
					guicall(() => call(b, "OnGUI"));
			aftergui?.Invoke();
			resume(w => w is WaitForEndOfFrame);
			// Destroy takes effect here at the very end of the frame, after OnGUI and after
			// coroutines waiting on WaitForEndOfFrame have resumed. Unity finishes a destroy after
			// the current Update loop and before rendering, so in Unity a destroyed object is
			// already gone when those later steps run.
			foreach (var d in doomed.ToArray())
				if (d.at <= Time.time + 1e-6f) { doomed.Remove(d); destroynow(d.obj); }
			endofframe?.Invoke();
		}

		static void message(string method)
		{
			foreach (var c in all.ToArray())
				if (c is MonoBehaviour b && b.isActiveAndEnabled && states.TryGetValue(b, out var s) && s.started)
					call(b, method);
		}

		// ---- messages ----
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		const BindingFlags anyinstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>The method a message of that name reaches: with one parameter when withvalue, else with none.</summary>
		internal static MethodInfo findmethod(Type t, string name, bool withvalue)
		{
			if (methods.TryGetValue((t, name, withvalue), out var m)) return m;
			for (var k = t; k != null && m == null; k = k.BaseType)
				m = k.GetMethods(anyinstance).FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == (withvalue ? 1 : 0));
			return methods[(t, name, withvalue)] = m;
		}

		/// <summary>Calls a message on a behaviour, printing an exception and going on; an IEnumerator result runs as a coroutine.</summary>
		internal static bool call(object target, string method, bool withvalue = false, object value = null)
		{
			var m = findmethod(target.GetType(), method, withvalue);
			if (m == null && withvalue) m = findmethod(target.GetType(), method, false);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				var pt = m.GetParameters()[0].ParameterType;
				if (value != null && !pt.IsInstanceOfType(value))
				{
					try { value = Convert.ChangeType(value, pt); }
					catch { return false; }
				}
				args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				var r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) startcoroutine(mb, e, method);
			}
			catch (TargetInvocationException ex) { report(ex.InnerException, target, method); }
			return true;
		}

		internal static void report(Exception ex, object target, string method)
		{
			var where = ex.StackTrace?.Split('\n').FirstOrDefault(l => l.Contains(" in "))?.Trim();
			// An exception from a message or a coroutine is logged here as a single error line.
			// That line holds the exception type, the behaviour's type and message name, and the
			// first stack frame that has a location. Unity instead logs the exception itself with
			// its full stack trace.
			Debug.LogError(ex.GetType().Name + " in " + target.GetType().Name + "." + method + ": " + ex.Message + (where != null ? " [" + where + "]" : ""));
		}

		internal static bool sendmessage(GameObject go, string method, object value, bool withvalue, SendMessageOptions options)
		{
			bool got = false;
			if (go && go.activeInHierarchy)
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed) got |= call(c, method, withvalue, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
			return got;
		}

		// ---- objects ----
		internal static void register(GameObject go) { scene.Add(go); }

		internal static IEnumerable<GameObject> hierarchy(GameObject go)
		{
			yield return go;
			foreach (var c in go.transform.children.ToArray()) foreach (var g in hierarchy(c.gameObject)) yield return g;
		}

		internal static void collect(GameObject go, Type t, bool inactive, List<Component> list)
		{
			if (!inactive && !go.activeInHierarchy && go.inscene) return;
			list.AddRange(go.components.Where(c => !c.destroyed && t.IsInstanceOfType(c)));
			foreach (var c in go.transform.children) collect(c.gameObject, t, inactive, list);
		}

		internal static Dictionary<GameObject, bool> activestates(GameObject go) => hierarchy(go).ToDictionary(g => g, g => g.activeInHierarchy);

		internal static void activationchanged(GameObject go, Dictionary<GameObject, bool> before)
		{
			foreach (var g in hierarchy(go).ToArray())
			{
				bool was = before.TryGetValue(g, out var b) && b, now = g.activeInHierarchy;
				if (!was && now) foreach (var c in g.components.ToArray()) wake(c);
				if (was && !now)
					foreach (var c in g.components.ToArray())
					{
						if (c is Behaviour bh && states.TryGetValue(c, out var s) && s.enablesent) { s.enablesent = false; call(bh, "OnDisable"); }
						if (c is MonoBehaviour mb) stopcoroutines(mb, r => true);
					}
			}
		}

		static void wake(Component c)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy || !states.TryGetValue(c, out var s)) return;
			if (!s.awake) { s.awake = true; call(c, "Awake"); }
			if (c is Behaviour b && b.enabled && !s.enablesent && !c.destroyed && c.gameObject.activeInHierarchy) { s.enablesent = true; call(c, "OnEnable"); }
		}

		internal static void enabledchanged(Behaviour b)
		{
			if (!states.TryGetValue(b, out var s) || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) wake(b);
			else if (s.enablesent) { s.enablesent = false; call(b, "OnDisable"); }
		}

		/// <summary>Makes the object's Transform a RectTransform, as uGUI components and canvases do.</summary>
		internal static RectTransform recttransform(GameObject go)
		{
			if (go.transform is RectTransform have) return have;
			var old = go.transform;
			var rt = new RectTransform();
			rt.attach(go);
			rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
			rt.parentnode = old.parentnode;
			if (old.parentnode != null) old.parentnode.children[old.parentnode.children.IndexOf(old)] = rt;
			rt.children = old.children;
			foreach (var c in rt.children) c.parentnode = rt;
			go.components[0] = rt;
			return rt;
		}

		internal static Component addcomponent(GameObject go, Component c, bool wakeit = true)
		{
			if (c is RectTransform) return recttransform(go);
			foreach (RequireComponent rc in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (t == typeof(RectTransform)) recttransform(go);
					else if (t != null && go.GetComponent(t) == null) go.AddComponent(t);
			c.attach(go);
			serializerdefaults(c);
			go.components.Add(c);
			all.Add(c);
			states[c] = new state();
			if (wakeit) wake(c);
			return c;
		}

		internal static void awakeasset(ScriptableObject so)
		{
			call(so, "Awake");
			call(so, "OnEnable");
		}

		static Dictionary<string, Type> typenames;
		/// <summary>A type of this assembly by its name or full name.</summary>
		public static Type findtype(string name)
		{
			if (typenames == null)
			{
				typenames = new Dictionary<string, Type>();
				foreach (var t in typeof(Engine).Assembly.GetTypes())
				{
					if (t.IsNested && t.DeclaringType.IsGenericType) continue;
					typenames[t.FullName.Replace('+', '.')] = t;
					typenames.TryAdd(t.Name, t);
				}
			}
			return typenames.TryGetValue(name, out var r) ? r : null;
		}

		// ---- coroutines ----
		internal static Coroutine startcoroutine(MonoBehaviour owner, IEnumerator e, string method)
		{
			if (e == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var r = new routine { owner = owner, root = e, method = method, handle = new Coroutine() };
			r.stack.Push(e);
			routines.Add(r);
			step(r);
			return r.handle;
		}

		static void step(routine r)
		{
			while (r.stack.Count > 0)
			{
				var top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { report(ex, r.owner, r.method ?? "coroutine"); more = false; r.stack.Clear(); break; }
				if (!more) { r.stack.Pop(); continue; }
				var cur = top.Current;
				if (cur is IEnumerator nested) { r.stack.Push(nested); continue; }
				r.wait = cur;
				r.frame = Time.frameCount;
				if (cur is WaitForSeconds w) r.until = Time.time + w.seconds;
				return;
			}
			r.handle.done = true;
			routines.Remove(r);
		}

		static void resume(Func<object, bool> ready)
		{
			foreach (var r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue;
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); r.handle.done = true; continue; }
				if (!ready(r.wait)) continue;
				// yield return null resumes on a later frame than the one it was yielded in
				if (r.wait == null && r.frame == Time.frameCount) continue;
				if (r.wait is WaitForSeconds && Time.time < r.until - 1e-5f) continue;
				step(r);
			}
		}

		internal static void stopcoroutines(MonoBehaviour owner, Func<routine, bool> which)
		{
			foreach (var r in routines.Where(r => r.owner == (object)owner && which(r)).ToArray()) { routines.Remove(r); r.handle.done = true; }
		}

		// ---- destroy ----
		internal static void destroylater(Object obj, float t) { doomed.Add((obj, Time.time + t)); }

		internal static void destroynow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				var gos = hierarchy(go).ToList();
				var before = activestates(go);
				go.active = false;
				activationchanged(go, before);
				go.active = true;
				foreach (var g in gos)
					foreach (var c in g.components.ToArray()) if (states.TryGetValue(c, out var s) && s.awake) call(c, "OnDestroy");
				go.transform.parentnode?.children.Remove(go.transform);
				go.transform.parentnode = null;
				foreach (var g in gos)
				{
					g.destroyed = true;
					scene.Remove(g);
					foreach (var c in g.components) { c.destroyed = true; all.Remove(c); states.Remove(c); if (c is MonoBehaviour mb) stopcoroutines(mb, r => true); }
				}
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component c)
			{
				if (c is Behaviour b && states.TryGetValue(c, out var s) && s.enablesent) { s.enablesent = false; call(b, "OnDisable"); }
				if (states.TryGetValue(c, out var s2) && s2.awake) call(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				all.Remove(c); states.Remove(c);
				if (c is MonoBehaviour mb) stopcoroutines(mb, r => true);
			}
			else
			{
				call(obj, "OnDisable");
				call(obj, "OnDestroy");
				obj.destroyed = true;
				assets.Remove(obj);
			}
		}

		// ---- instantiate ----
		internal static Object clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject || original is Component)
			{
				var src = original is GameObject g ? g : ((Component)original).gameObject;
				var map = new Dictionary<object, object>();
				var copy = clonehierarchy(src, map);
				foreach (var kv in map.ToArray())
					if (kv.Key is Component from && !(from is Transform)) copyfields(from, kv.Value, map);
				copy.name = src.name + "(Clone)";
				if (parent != null) copy.transform.SetParent(parent, false);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
				var before = hierarchy(copy).ToDictionary(x => x, x => false);
				foreach (var x in before.Keys) x.inscene = true;
				activationchanged(copy, before);
				return original is GameObject ? copy : (Object)map[original];
			}
			var so = (Object)Activator.CreateInstance(original.GetType());
			copyfields(original, so, new Dictionary<object, object>());
			so.name = original.name + "(Clone)";
			assets.Add(so);
			if (so is ScriptableObject s) awakeasset(s);
			return so;
		}

		static GameObject clonehierarchy(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			go.active = src.active;
			map[src] = go;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (src.transform is RectTransform srt)
			{
				var rt = recttransform(go);
				rt.sizeDelta = srt.sizeDelta; rt.pivot = srt.pivot; rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax;
			}
			map[src.transform] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType());
				addcomponent(go, nc, false);
				if (c is Behaviour b) ((Behaviour)nc).enabledraw = b.enabled;
				map[c] = nc;
			}
			foreach (var ch in src.transform.children)
			{
				var cc = clonehierarchy(ch.gameObject, map);
				cc.transform.parentnode = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		/// <summary>The fields Unity serializes: public or [SerializeField], not [NonSerialized], not static or readonly.</summary>
		internal static IEnumerable<FieldInfo> serialized(Type t)
		{
			for (var k = t; k != null && k != typeof(Object) && k != typeof(Component) && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(ScriptableObject) && k != typeof(object); k = k.BaseType)
				foreach (var f in k.GetFields(anyinstance))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.Name.Contains("<"))
						yield return f;
		}

		/// <summary>Unity's serializer defaults: "" for null strings, empty arrays and lists, new [Serializable] instances.</summary>
		internal static void serializerdefaults(object o, int depth = 0)
		{
			if (depth > 6) return;
			foreach (var f in serialized(o.GetType()))
			{
				var value = f.GetValue(o);
				// the serializer keeps no null string, in arrays either
				if (value is string[] strings) for (int i = 0; i < strings.Length; i++) strings[i] ??= "";
				if (value != null) continue;
				var t = f.FieldType;
				if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsArray) { if (t.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0)); }
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
				else if (t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null)
				{
					var n = Activator.CreateInstance(t);
					serializerdefaults(n, depth + 1);
					f.SetValue(o, n);
				}
			}
		}

		static void copyfields(object from, object to, Dictionary<object, object> map)
		{
			foreach (var f in serialized(from.GetType()))
				if (copyable(f.FieldType)) f.SetValue(to, copyvalue(f.GetValue(from), map));
		}

		static bool copyable(Type t) =>
			t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && !t.IsGenericType)
			|| (t.IsArray && t.GetArrayRank() == 1 && copyable(t.GetElementType()))
			|| (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && copyable(t.GetGenericArguments()[0]))
			|| (t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType);

		static object copyvalue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(copyvalue(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var x in l) nl.Add(copyvalue(x, map));
				return nl;
			}
			var n = Activator.CreateInstance(t);
			copyfields(v, n, map);
			return n;
		}
	}
}
