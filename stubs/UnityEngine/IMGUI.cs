// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, Event, GUIStyle, GUISkin, GUIContent).
// Nothing is drawn: each control is recorded as a line (the host's `screen` prints the last frame),
// buttons, toggles and grids answer the host's `gui TEXT` or a click inside their rectangle, and
// the mouse position is translated inside areas, scroll views and windows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Controls answer in the same call that records them: no hot control is kept between a
	/// mouse-down and a mouse-up, and no handled event becomes EventType.Used. Unity differs: a
	/// button fires only on a mouse-up that follows its own mouse-down, and it consumes the event.
	/// </summary>
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Ignore = 11, Used = 12 }

	public class Event
	{
		public static Event current { get; internal set; } = new Event();
		public EventType type = EventType.Repaint;
		public int button, clickCount;
		public bool shift;
		public KeyCode keyCode;
		public char character;
		internal Vector2 screenmouse;
		public Vector2 mousePosition { get => screenmouse - GUI.offset; set => screenmouse = value + GUI.offset; }
	}

	public class GUIContent
	{
		public string text = "", tooltip = "";
		public GUIContent(string text) { this.text = text ?? ""; }
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
		/// <summary>A size from the text: 7 pixels a character and 20 a line, plus padding.</summary>
		public Vector2 CalcSize(GUIContent c)
		{
			var lines = (c.text ?? "").Split('\n');
			return new Vector2(lines.Max(l => l.Length) * 7 + 8, lines.Length * 20);
		}
		/// <summary>
		/// A name that matches no style gives a new, empty style here. Unity instead logs an error
		/// and uses the skin's error style.
		/// </summary>
		public static implicit operator GUIStyle(string name) => GUI.skin.FindStyle(name) ?? new GUIStyle(name);
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle box = new GUIStyle("box"), label = new GUIStyle("label"), button = new GUIStyle("button"), textArea = new GUIStyle("textarea");
		public GUIStyle[] customStyles = new GUIStyle[0];
		public GUIStyle FindStyle(string name) =>
			customStyles.FirstOrDefault(s => s != null && string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase))
			?? new[] { box, label, button, textArea }.FirstOrDefault(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase));
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		static GUISkin defaultskin;
		static GUISkin current;
		public static GUISkin skin
		{
			get => current ?? (defaultskin ??= ScriptableObject.CreateInstance<GUISkin>());
			set => current = value;
		}
		public static Color color = Color.white;
		public static bool enabled = true;
		public static string tooltip = "";

		internal static Stack<Vector2> offsets = new Stack<Vector2>();
		internal static Vector2 offset => offsets.Count == 0 ? Vector2.zero : offsets.Peek();
		internal static List<string> drawn = new List<string>(), lastdrawn = new List<string>();
		internal static string pressed, typed;
		static string nextname = "", focused = "";

		[ModuleInitializer]
		internal static void hook()
		{
			Engine.guicall = ongui;
			Engine.aftergui += () => { lastdrawn = drawn; drawn = new List<string>(); };
			Engine.onreset += () => { current = null; pressed = typed = null; focused = nextname = ""; tooltip = ""; color = Color.white; drawn.Clear(); lastdrawn.Clear(); };
			Commands.extra["gui"] = text => { pressed = text; Commands.step(); if (pressed != null) Debug.Log("gui: no button " + text); pressed = null; };
			Commands.extra["screen"] = _ => { foreach (var l in lastdrawn) Debug.Log(l); };
			Commands.extra["type"] = text => { typed = text; Input.inputString = text; Commands.step(); typed = null; };
		}

		/// <summary>Runs one behaviour's OnGUI with this frame's event.</summary>
		static void ongui(Action call)
		{
			var e = new Event { screenmouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y), shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift), clickCount = 1 };
			for (int b = 0; b < 3; b++)
			{
				if (Input.GetMouseButtonDown(b)) { e.type = EventType.MouseDown; e.button = b; }
				else if (Input.GetMouseButtonUp(b)) { e.type = EventType.MouseUp; e.button = b; }
			}
			if (e.type == EventType.Repaint)
				foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
					if (k < KeyCode.Mouse0 && k != KeyCode.None && Input.GetKeyDown(k)) { e.type = EventType.KeyDown; e.keyCode = k; e.character = k == KeyCode.Return ? '\n' : k >= KeyCode.A && k <= KeyCode.Z ? (char)('a' + (k - KeyCode.A)) : k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9 ? (char)('0' + (k - KeyCode.Alpha0)) : '\0'; break; }
			Event.current = e;
			offsets.Clear();
			GUILayout.reset();
			call();
		}

		static string at(Rect r) { var o = offset; return $"[{r.x + o.x:0},{r.y + o.y:0} {r.width:0}x{r.height:0}]"; }
		internal static void record(string kind, Rect r, string text) => drawn.Add(kind + " " + at(r) + (text != null ? " " + text.Replace("\n", "\\n") : ""));

		/// <summary>True for `gui TEXT` naming this control, or a mouse-up inside its rectangle.</summary>
		internal static bool hit(Rect r, string text)
		{
			if (pressed != null && text == pressed) { pressed = null; return true; }
			var e = Event.current;
			return e.type == EventType.MouseUp && e.button == 0 && r.Contains(e.mousePosition);
		}

		/// <summary>
		/// GUI.enabled and GUI.color are ignored, so a disabled button still returns true here. In
		/// Unity a disabled button returns false.
		/// </summary>
		public static bool Button(Rect r, string text) { record("Button", r, text); return hit(r, text); }
		public static void Label(Rect r, string text) => record("Label", r, text);
		/// <summary>
		/// The style argument is ignored, so the recorded line is the same as without it. Unity
		/// draws the label with that style.
		/// </summary>
		public static void Label(Rect r, string text, GUIStyle style) => record("Label", r, text);
		public static void Box(Rect r, string text) => record("Box", r, text);
		public static void Box(Rect r, string text, GUIStyle style) => record("Box", r, text);
		public static void DrawTexture(Rect r, Texture t) => record("Texture", r, t ? t.name : "none");
		public static bool Toggle(Rect r, bool value, string text)
		{
			record("Toggle", r, (value ? "[x] " : "[ ] ") + text);
			return hit(r, text) ? !value : value;
		}
		public static int SelectionGrid(Rect r, int selected, string[] texts, int xcount)
		{
			record("Grid", r, string.Join(" | ", texts.Select((t, i) => i == selected ? "*" + t : t)));
			if (pressed != null && texts.Contains(pressed)) { int i = Array.IndexOf(texts, pressed); pressed = null; return i; }
			var e = Event.current;
			if (e.type == EventType.MouseUp && e.button == 0 && r.Contains(e.mousePosition) && texts.Length > 0)
			{
				int rows = (texts.Length + xcount - 1) / xcount;
				var p = e.mousePosition - r.position;
				int i = (int)(p.y / (r.height / rows)) * xcount + (int)(p.x / (r.width / xcount));
				if (i < texts.Length) return i;
			}
			return selected;
		}
		internal static string textcontrol(string kind, Rect r, string text)
		{
			string name = nextname; nextname = "";
			if (typed != null && (focused == "" || focused == name)) { text = typed; typed = null; }
			record(kind, r, text);
			return text;
		}
		public static void SetNextControlName(string name) { nextname = name; }
		public static void FocusControl(string name) { focused = name ?? ""; }
		public static string GetNameOfFocusedControl() => focused;

		public static Rect Window(int id, Rect r, WindowFunction f, string title)
		{
			record("Window", r, title);
			offsets.Push(offset + r.position);
			try { f(id); } finally { offsets.Pop(); }
			return r;
		}
		/// <summary>
		/// The scroll position is returned unchanged and nothing is clipped. Unity changes the
		/// position on wheel and scrollbar input and clips content to the visible rectangle.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view)
		{
			offsets.Push(offset + position.position - scroll);
			return scroll;
		}
		public static void EndScrollView() { if (offsets.Count > 0) offsets.Pop(); }
	}

	public class GUILayoutOption { }

	/// <summary>Automatic layout: controls flow down an area (across inside a horizontal group), 20 pixels high.</summary>
	public static class GUILayout
	{
		class area { public Rect r; public float x, y; public bool across; }
		static Stack<area> areas = new Stack<area>();
		internal static void reset() { areas.Clear(); }
		static area cur
		{
			get
			{
				if (areas.Count == 0) areas.Push(new area { r = new Rect(0, 0, Screen.width, Screen.height) });
				return areas.Peek();
			}
		}

		static Rect next(string text)
		{
			var a = cur;
			float w = a.across ? Math.Max(40, (text ?? "").Length * 7 + 10) : a.r.width;
			float h = 20 * Math.Max(1, (text ?? "").Split('\n').Length);
			var r = new Rect(a.x, a.y, w, h);
			if (a.across) a.x += w; else a.y += h;
			return r;
		}

		public static void BeginArea(Rect r)
		{
			GUI.offsets.Push(GUI.offset + r.position);
			areas.Push(new area { r = new Rect(0, 0, r.width, r.height) });
		}
		public static void EndArea() { if (areas.Count > 0) areas.Pop(); if (GUI.offsets.Count > 0) GUI.offsets.Pop(); }
		public static void BeginHorizontal(params GUILayoutOption[] o) { var a = cur; areas.Push(new area { r = a.r, x = a.x, y = a.y, across = true }); }
		public static void EndHorizontal() { var h = areas.Pop(); var a = cur; a.y = h.y + 20; }
		/// <summary>
		/// Empty body: no space is added. In Unity this takes up the free room in the group.
		/// </summary>
		public static void FlexibleSpace() { }
		public static void Label(string text, params GUILayoutOption[] o) => GUI.Label(next(text), text);
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] o) => GUI.Box(next(text), text);
		public static bool Button(string text, params GUILayoutOption[] o) => GUI.Button(next(text), text);
		public static string TextArea(string text, params GUILayoutOption[] o) => GUI.textcontrol("TextArea", next(text), text);
	}
}
