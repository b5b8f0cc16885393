// Stand-in for the NGUI user-interface library (and its UnitHUD example and the HUD Text add-on).
// Nothing is drawn: widgets keep their data; UIButton and UIToggle answer the OnClick that the
// host's click sends; UICamera keeps the hovered object and the touch id of the last press.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
	}
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public float alpha = 1;
	public void ResetAnchors() { }
	public void UpdateAnchors() { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public Color color = Color.white;
	public int width = 100, height = 100, depth;
	public Pivot pivot = Pivot.Center;
	public virtual void MakePixelPerfect() { }
}

public class UIFont : MonoBehaviour { }
public class UIAtlas : MonoBehaviour { }

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public UIFont bitmapFont;
	public int fontSize = 16;
	public int lineWidth { get => width; set => width = value; }
	public string text { get => mText; set => mText = value ?? ""; }
	/// <summary>The text's size: 8 pixels a character across its longest line, fontSize a line.</summary>
	public Vector2 printedSize
	{
		get { var lines = mText.Split('\n'); return new Vector2(lines.Max(l => l.Length) * 8, lines.Length * fontSize); }
	}
	public override void MakePixelPerfect() { width = (int)printedSize.x; height = (int)printedSize.y; }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : UIRect { }

public class UITable : UIWidget
{
	public enum Sorting { None, Alphabetic }
	public int columns;
	public Vector2 padding;
	public Sorting sorting;
	public bool hideInactive = true;
	/// <summary>Lays the children out in order, left to right and row by row (one row when columns is 0), by their widget sizes.</summary>
	public void Reposition()
	{
		var kids = Enumerable.Range(0, transform.childCount).Select(transform.GetChild).Where(t => !hideInactive || t.gameObject.activeSelf).ToList();
		if (sorting == Sorting.Alphabetic) kids = kids.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
		float x = 0, y = 0, rowh = 0;
		for (int i = 0; i < kids.Count; i++)
		{
			var w = kids[i].GetComponent<UIWidget>();
			float cw = w ? w.width : 0, ch = w ? w.height : 0;
			kids[i].localPosition = new Vector3(x + padding.x, y - padding.y, 0);
			x += cw + padding.x * 2; rowh = Math.Max(rowh, ch + padding.y * 2);
			if (columns > 0 && (i + 1) % columns == 0) { x = 0; y -= rowh; rowh = 0; }
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}

public class UIProgressBar : UIWidget
{
	[SerializeField] float mValue = 1;
	public float value { get => mValue; set => mValue = Mathf.Clamp01(value); }
}
public class UISlider : UIProgressBar { }
public class UIScrollBar : UISlider { }

public class UIToggle : UIWidget
{
	public int group;
	public bool optionCanBeNone;
	[SerializeField] bool startsActive;
	public bool value
	{
		get => startsActive;
		set
		{
			if (value && group != 0)
				foreach (var t in FindObjectsOfType<UIToggle>()) if (t != this && t.group == group) t.startsActive = false;
			startsActive = value;
		}
	}
	void OnClick()
	{
		if (!enabled) return;
		if (group != 0 && value && !optionCanBeNone) return;
		value = !value;
	}
}

public class UIInput : UIWidget
{
	public UILabel label;
	[SerializeField] string mValue = "";
	public string value { get => mValue; set { mValue = value ?? ""; if (label) label.text = mValue; } }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight;
	/// <summary>Virtual units a screen pixel: manualHeight / Screen.height under a UIRoot that sets one, else 1.</summary>
	public static float GetPixelSizeAdjustment(GameObject go)
	{
		var root = go ? go.GetComponentInParent<UIRoot>() : null;
		return root && root.manualHeight > 0 ? (float)root.manualHeight / Screen.height : 1f;
	}
}

public class UIAnchor : MonoBehaviour { }

public class TweenPosition : MonoBehaviour
{
	public Vector3 from, to;
	public float duration = 1, delay;
	float started = -1;
	void OnEnable() { started = Time.time + delay; }
	void Update()
	{
		if (started < 0 || Time.time < started) return;
		float t = duration <= 0 ? 1 : Mathf.Clamp01((Time.time - started) / duration);
		transform.localPosition = Vector3.Lerp(from, to, t);
		if (t >= 1) enabled = false;
	}
}

[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName = "";
	/// <summary>Calls methodName on the target's object, on the first component that has it.</summary>
	public bool Execute()
	{
		if (!target) return false;
		foreach (var c in target.GetComponents<MonoBehaviour>()) if (Engine.call(c, methodName)) return true;
		Debug.LogError("EventDelegate: no method " + methodName + " on " + target.name);
		return false;
	}
	public static void Execute(List<EventDelegate> list) { foreach (var d in list.ToArray()) d?.Execute(); }
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
	/// <summary>-1 for the left mouse button, -2 for the right, -3 for the middle.</summary>
	public static int currentTouchID = -1;
	public Camera cachedCamera => GetComponent<Camera>();

	/// <summary>The UICamera whose camera draws the layer.</summary>
	public static UICamera FindCameraForLayer(int layer) =>
		FindObjectsOfType<UICamera>().FirstOrDefault(c => c.cachedCamera && (c.cachedCamera.cullingMask & (1 << layer)) != 0);

	[ModuleInitializer]
	internal static void hook()
	{
		Commands.pointer += (go, what, button, other) =>
		{
			if (what == "press") currentTouchID = -1 - button;
			// the UI camera's ray sees only the widgets under a UIRoot
			if (what == "hover") hoveredObject = go.GetComponentInParent<UIRoot>() ? go : null;
			if (what == "unhover" && hoveredObject == go) hoveredObject = null;
		};
		Engine.onreset += () => { hoveredObject = null; currentTouchID = -1; UITooltip.text = null; Localization.reset(); };
		Commands.extra["labels"] = _ =>
		{
			foreach (var l in FindObjectsOfType<UILabel>()) Debug.Log(SceneLoader.pathof(l.gameObject) + ": " + l.text);
			foreach (var t in FindObjectsOfType<UnityEngine.UI.Text>()) Debug.Log(SceneLoader.pathof(t.gameObject) + ": " + t.text);
		};
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		var go = new GameObject("GameObject");
		if (parent) { go.transform.SetParent(parent.transform, false); go.layer = parent.layer; }
		return go;
	}
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = UnityEngine.Object.Instantiate(prefab);
		if (parent) { go.transform.SetParent(parent.transform, false); go.layer = parent.layer; }
		go.transform.localPosition = Vector3.zero; go.transform.localRotation = Quaternion.identity; go.transform.localScale = Vector3.one;
		return go;
	}
	public static T AddWidget<T>(GameObject parent) where T : UIWidget
	{
		var go = AddChild(parent);
		go.name = typeof(T).Name;
		var w = go.AddComponent<T>();
		w.depth = parent ? parent.GetComponentsInChildren<UIWidget>(true).Select(x => x.depth + 1).DefaultIfEmpty(0).Max() : 0;
		return w;
	}
}

public static class UITooltip
{
	/// <summary>The tooltip's text; null when hidden.</summary>
	public static string text;
	public static void Show(string tooltip) => ShowText(tooltip);
	public static void ShowText(string tooltip)
	{
		text = string.IsNullOrEmpty(tooltip) ? null : tooltip;
		if (text != null) Debug.Log("Tooltip: " + text);
	}
}

/// <summary>Reads "key = value" lines; blank lines and // comments are skipped.</summary>
public class ByteReader
{
	readonly string content;
	public ByteReader(TextAsset asset) { content = asset ? asset.text : ""; }
	public Dictionary<string, string> ReadDictionary()
	{
		var d = new Dictionary<string, string>();
		foreach (var raw in content.Split('\n'))
		{
			var line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq < 0) continue;
			d[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		return d;
	}
}

/// <summary>Keys to texts of the current language, read from the TextAsset resource named after it.</summary>
public static class Localization
{
	static Dictionary<string, string> texts;
	static string current = "English";
	internal static void reset() { texts = null; current = "English"; }
	public static string language
	{
		get => current;
		set { current = value; texts = null; }
	}
	static Dictionary<string, string> loaded()
	{
		if (texts == null) texts = new ByteReader(Resources.Load(current) as TextAsset).ReadDictionary();
		return texts;
	}
	public static string Get(string key) => key != null && loaded().TryGetValue(key, out var v) ? v : key;
}

/// <summary>NGUI example: a HUD that follows its target.</summary>
public class UnitHUD : MonoBehaviour
{
	public Transform target;
}

/// <summary>HUD Text add-on: floating texts; keeps what it is given.</summary>
public class HUDText : MonoBehaviour
{
	public List<string> texts = new List<string>();
}
