// Stand-in for Unity's uGUI (UnityEngine.UI), EventSystems, UnityEvent, RectTransform, Canvas and
// CanvasGroup. Nothing is drawn: widgets keep their data; the host's click, hover and drag reach
// Buttons, Toggles and the pointer and drag handlers. A RectTransform's world position is in
// screen pixels, as on a screen-space overlay canvas.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100), pivot = new Vector2(0.5f, 0.5f), anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Only sizeDelta and pivot make the rect here; anchorMin and anchorMax are ignored. In
		/// Unity, stretched anchors add part of the parent's size to sizeDelta.
		/// </summary>
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
		public void GetWorldCorners(Vector3[] corners)
		{
			var r = rect;
			corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
			corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
			corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
			corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
		}
	}

	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rt, Vector2 point) => RectangleContainsScreenPoint(rt, point, null);
		/// <summary>
		/// The camera argument is ignored and the corners are taken as screen pixels. Unity maps
		/// the point through the camera when the canvas is not an overlay.
		/// </summary>
		public static bool RectangleContainsScreenPoint(RectTransform rt, Vector2 point, Camera cam)
		{
			var c = new Vector3[4];
			rt.GetWorldCorners(c);
			return point.x >= Math.Min(c[0].x, c[2].x) && point.x <= Math.Max(c[0].x, c[2].x) && point.y >= Math.Min(c[0].y, c[2].y) && point.y <= Math.Max(c[0].y, c[2].y);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class CanvasGroup : Component
	{
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A call wired in the scene: the method of a component on the target, with an optional argument.</summary>
	[Serializable]
	public class PersistentCall
	{
		public GameObject target;
		public string method = "", argument = "";
	}

	[Serializable]
	public class UnityEventBase
	{
		public List<PersistentCall> calls = new List<PersistentCall>();
		protected void invokepersistent(object arg)
		{
			foreach (var c in calls)
			{
				if (!c.target) continue;
				bool got = false;
				foreach (var comp in c.target.GetComponents<MonoBehaviour>())
				{
					if (c.argument != "") got = Engine.call(comp, c.method, true, c.argument);
					else if (arg != null) got = Engine.call(comp, c.method, true, arg);
					else got = Engine.call(comp, c.method);
					if (got) break;
				}
				if (!got) Debug.LogError("UnityEvent: no method " + c.method + " on " + c.target.name);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] List<UnityAction> listeners = new List<UnityAction>();
		public void Invoke() { invokepersistent(null); foreach (var l in listeners.ToArray()) l(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void Invoke(T0 v) { invokepersistent(v); foreach (var l in listeners.ToArray()) l(v); }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public Vector2 position;
		public InputButton button;
		public GameObject pointerDrag, pointerPress;
	}
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData e); }

	/// <summary>Delivers the host's pointer events to the uGUI handlers and widgets.</summary>
	public static class EventSystem
	{
		[ModuleInitializer]
		internal static void hook() { Commands.pointer += deliver; }

		static void each<T>(GameObject go, Action<T> a)
		{
			foreach (var c in go.GetComponents<Component>().OfType<T>().ToArray())
			{
				try { a(c); }
				catch (Exception ex) { Engine.report(ex, c, typeof(T).Name); }
			}
		}

		static void deliver(GameObject go, string what, int button, GameObject other)
		{
			if (!go.activeInHierarchy && what != "drop") return;
			var e = new PointerEventData { position = Input.mousePosition, button = (PointerEventData.InputButton)button, pointerPress = go, pointerDrag = what == "drop" ? other : go };
			switch (what)
			{
				case "hover": each<IPointerEnterHandler>(go, h => h.OnPointerEnter(e)); break;
				case "unhover": each<IPointerExitHandler>(go, h => h.OnPointerExit(e)); break;
				case "press":
					each<IPointerDownHandler>(go, h => h.OnPointerDown(e));
					break;
				case "release":
					each<IPointerUpHandler>(go, h => h.OnPointerUp(e));
					if (other != null) each<IEndDragHandler>(go, h => h.OnEndDrag(e));
					break;
				case "drag":
					// Every drag event calls OnBeginDrag and OnDrag together, while Unity calls
					// OnBeginDrag only once, when a drag starts.
					each<IBeginDragHandler>(go, h => h.OnBeginDrag(e));
					each<IDragHandler>(go, h => h.OnDrag(e));
					break;
				case "drop": each<IDropHandler>(go, h => h.OnDrop(e)); break;
				case "click":
					each<IPointerClickHandler>(go, h => h.OnPointerClick(e));
					if (button != 0) break;
					each<UI.Button>(go, b => { if (b.interactable && b.enabled) b.onClick.Invoke(); });
					each<UI.Toggle>(go, t => { if (t.interactable && t.enabled) t.isOn = !t.isOn; });
					break;
			}
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}
	public class Text : Graphic
	{
		public string text = "";
	}
	public class Image : Graphic
	{
		public Sprite sprite;
	}
	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public void Select() { selected = this; }
		public static Selectable selected;
	}
	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : Events.UnityEvent<bool> { }
		[SerializeField] bool m_IsOn;
		public ToggleEvent onValueChanged = new ToggleEvent();
		public bool isOn
		{
			get => m_IsOn;
			set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
		}
	}
	public class Slider : Selectable
	{
		public float minValue = 0, maxValue = 1;
		[SerializeField] float m_Value;
		/// <summary>
		/// Setting the value here only clamps it; Unity's Slider also raises onValueChanged.
		/// </summary>
		public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
	}
}
