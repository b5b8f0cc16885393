// Stand-in for what the Unity editor and player deliver from a person: the host's typed commands
// (see the README), run against the loaded scene. Other stand-ins add their commands and pointer
// events through the hooks below.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Commands
	{
		/// <summary>Commands that other stand-ins serve (gui, type, respond, labels, screen): the rest of the line is the argument.</summary>
		public static Dictionary<string, Action<string>> extra = new Dictionary<string, Action<string>>();
		/// <summary>Where an object shows on the screen, once a camera can tell.</summary>
		public static Func<GameObject, Vector3?> screenpoint = go => null;
		/// <summary>Pointer events for the UI stand-ins: (object, event, button) with the events hover, unhover, press, release, click, drag, drop.</summary>
		public static event Action<GameObject, string, int, GameObject> pointer;
		/// <summary>The object a `click PATH` is on, which gets its mouse messages from the command.</summary>
		public static GameObject clicked;

		/// <summary>Runs one command line, echoing it first. Returns false for quit.</summary>
		public static bool run(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return true;
			Debug.Log("> " + line);
			string verb = line.Split(' ')[0], rest = line.Substring(verb.Length).Trim();
			string[] args = rest.Length == 0 ? new string[0] : rest.Split(' ');
			try
			{
				switch (verb)
				{
					case "quit": return false;
					case "frames": Engine.frames(int.Parse(args[0])); endframe(); break;
					case "wait": Engine.seconds(float.Parse(args[0], CultureInfo.InvariantCulture)); endframe(); break;
					case "point":
						if (args.Length == 2 && float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x))
						{
							leave(null);
							Input.mousePosition = new Vector3(x, float.Parse(args[1], CultureInfo.InvariantCulture), 0);
						}
						else pointat(need(rest));
						break;
					case "click": click(args); break;
					case "hover":
						{
							var go = need(string.Join(" ", args.Take(args.Length - 1)));
							bool on = args.Last() == "on";
							pointat(go);
							if (!on) hovered = null;
							pointer?.Invoke(go, on ? "hover" : "unhover", 0, null);
							go.SendMessage("OnHover", on, SendMessageOptions.DontRequireReceiver);
							go.SendMessage("OnTooltip", on, SendMessageOptions.DontRequireReceiver);
							step();
							break;
						}
					case "drag":
						{
							int cut = Enumerable.Range(1, Math.Max(args.Length - 1, 0)).FirstOrDefault(k => SceneLoader.find(string.Join(" ", args.Take(k))) != null && SceneLoader.find(string.Join(" ", args.Skip(k))) != null);
							if (cut == 0) throw new ArgumentException("no objects " + rest);
							var go = need(string.Join(" ", args.Take(cut))); var target = need(string.Join(" ", args.Skip(cut)));
							pointat(go);
							Input.press(KeyCode.Mouse0);
							go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
							pointer?.Invoke(go, "press", 0, null);
							step();
							pointat(target);
							pointer?.Invoke(target, "hover", 0, null);
							pointer?.Invoke(go, "drag", 0, target);
							go.SendMessage("OnDrag", Vector2.zero, SendMessageOptions.DontRequireReceiver);
							step();
							Input.release(KeyCode.Mouse0);
							go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
							pointer?.Invoke(go, "release", 0, target);
							target.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);
							pointer?.Invoke(target, "drop", 0, go);
							step();
							break;
						}
					case "key":
						{
							var k = key(args[0]);
							Input.press(k); step();
							Input.release(k); step();
							break;
						}
					case "hold": Input.press(key(args[0])); step(); break;
					case "release": Input.release(key(args[0])); step(); break;
					case "send":
						{
							// the longest leading words that name an object are its path
							int cut = Enumerable.Range(1, Math.Max(args.Length - 1, 0)).Reverse().FirstOrDefault(k => SceneLoader.find(string.Join(" ", args.Take(k))) != null);
							if (cut == 0) throw new ArgumentException("no object in " + rest);
							var go = need(string.Join(" ", args.Take(cut)));
							send(go, args[cut], args.Length > cut + 1 ? string.Join(" ", args.Skip(cut + 1)) : null);
							step();
							break;
						}
					case "show": show(need(rest)); break;
					default:
						if (extra.TryGetValue(verb, out var handler)) handler(rest);
						else Debug.Log(verb + ": no such command here");
						break;
				}
			}
			catch (Exception ex) when (!(ex is TargetInvocationException)) { Debug.Log("command failed: " + ex.Message); }
			return !Engine.quitrequested;
		}

		/// <summary>Runs one frame and clears the frame's input edges.</summary>
		public static void step() { Engine.frame(); endframe(); }
		static void endframe() => Input.endframe();

		static GameObject need(string path) => SceneLoader.find(path) ?? throw new ArgumentException("no object " + path);

		static KeyCode key(string name)
		{
			var k = Input.keycode(name);
			if (k == KeyCode.None) throw new ArgumentException("no key " + name);
			return k;
		}

		/// <summary>The object the pointer is over since the last click, hover or point; leaving it sends OnHover(false).</summary>
		static GameObject hovered;

		static void pointat(GameObject go)
		{
			leave(go);
			var p = screenpoint(go);
			if (p.HasValue) Input.mousePosition = p.Value;
		}

		static void leave(GameObject next)
		{
			if (hovered && hovered != next)
			{
				pointer?.Invoke(hovered, "unhover", 0, null);
				hovered.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
			}
			hovered = next;
		}

		static void click(string[] args)
		{
			bool right = args.Length > 0 && args.Last() == "right";
			int button = right ? 1 : 0;
			if (args.Length == (right ? 1 : 0))
			{
				leave(null);
				// a click where the mouse points, for IMGUI and for the collider under the pointer
				Input.press(KeyCode.Mouse0 + button); step();
				Input.release(KeyCode.Mouse0 + button); step();
				return;
			}
			var go = need(string.Join(" ", right ? args.Take(args.Length - 1) : args));
			clicked = go;
			pointat(go);
			const SendMessageOptions quiet = SendMessageOptions.DontRequireReceiver;
			pointer?.Invoke(go, "hover", button, null);
			go.SendMessage("OnHover", true, quiet);
			Input.press(KeyCode.Mouse0 + button);
			pointer?.Invoke(go, "press", button, null);
			go.SendMessage("OnPress", true, quiet);
			if (!right) go.SendMessage("OnMouseDown", quiet);
			step();
			Input.release(KeyCode.Mouse0 + button);
			go.SendMessage("OnPress", false, quiet);
			pointer?.Invoke(go, "release", button, null);
			go.SendMessage("OnClick", quiet);
			pointer?.Invoke(go, "click", button, null);
			if (!right) go.SendMessage("OnMouseUpAsButton", quiet);
			step();
			clicked = null;
		}

		static void send(GameObject go, string method, string arg)
		{
			if (arg == null) { go.SendMessage(method); return; }
			foreach (var c in go.GetComponents<MonoBehaviour>())
			{
				var m = Engine.findmethod(c.GetType(), method, true);
				if (m == null) continue;
				go.SendMessage(method, parse(arg, m.GetParameters()[0].ParameterType));
				return;
			}
			go.SendMessage(method, arg);
		}

		/// <summary>Text as a value of the type: numbers, bools, enum names, "null", or the path of a scene object (the object or its component of that type).</summary>
		internal static object parse(string s, Type t)
		{
			if (s == "null") return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return s;
			if (t.IsEnum) return Enum.Parse(t, s, true);
			if (t == typeof(bool)) return bool.Parse(s);
			if (t.IsPrimitive) return Convert.ChangeType(double.Parse(s, CultureInfo.InvariantCulture), t);
			var go = need(s);
			return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
		}

		/// <summary>Prints the object's state, its components and their public fields.</summary>
		public static void show(GameObject go)
		{
			var t = go.transform;
			Debug.Log(SceneLoader.pathof(go) + " active=" + go.activeSelf + " tag=" + go.tag + " layer=" + go.layer + " position=" + t.position + " rotation=" + t.eulerAngles);
			foreach (var c in go.GetComponents<Component>())
			{
				if (c is Transform) continue;
				Debug.Log("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
				foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsNotSerialized || f.DeclaringType.Namespace != "UnityEngine"))
				{
					if (f.DeclaringType == typeof(MonoBehaviour) || f.DeclaringType == typeof(Object)) continue;
					Debug.Log("    " + f.Name + " = " + text(f.GetValue(c)));
				}
			}
		}

		/// <summary>A value as show prints it: objects by name, lists in brackets.</summary>
		public static string text(object v)
		{
			if (v is Object o) return o ? o.name : "null";
			if (v == null) return "null";
			if (v is string s) return "\"" + s + "\"";
			if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Take(20).Select(text)) + "]";
			if (v is float f) return f.ToString("0.###", CultureInfo.InvariantCulture);
			return v.ToString();
		}
	}
}
