// Stand-in for UnityEngine's static services: Time, Random, Screen, Debug, PlayerPrefs, Resources,
// Application and Input (whose state the host sets), the yield instructions and the attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The fixed length of one frame: 1/30 s.</summary>
		public const float frameDeltaTime = 1f / 30f;
		public static float time { get; private set; }
		/// <summary>
		/// Each frame here lasts the fixed frameDeltaTime scaled by timeScale, whereas Unity's
		/// deltaTime is the measured length of the last frame; at timeScale 0.5 every frame adds
		/// 1/60 s to time.
		/// </summary>
		public static float deltaTime => frameDeltaTime * timeScale;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		/// <summary>
		/// This grows by the fixed frame length each frame rather than following the wall clock as
		/// in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		internal static void advance() { frameCount++; time += deltaTime; realtimeSinceStartup += frameDeltaTime; }
		internal static void reset() { time = 0; frameCount = 0; realtimeSinceStartup = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
	}

	public static class Random
	{
		/// <summary>
		/// This is seeded with 0, so every run draws the same sequence until InitState, while Unity
		/// seeds its generator differently on each start.
		/// </summary>
		static System.Random rng = new System.Random(0);
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static float value => (float)rng.NextDouble();
		/// <summary>
		/// The result never reaches max here, since NextDouble stays below 1, whereas Unity's float
		/// Range may return max itself.
		/// </summary>
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080, while Unity reports the real size of the screen or window.
		/// </summary>
		public static int width => 1920;
		public static int height => 1080;
	}

	public static class Debug
	{
		/// <summary>Where the log goes: standard output unless a test redirects it.</summary>
		public static TextWriter output = Console.Out;
		public static void Log(object message) { output.WriteLine(message?.ToString() ?? "Null"); output.Flush(); }
		public static void LogWarning(object message) => Log("Warning: " + message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Log("Error: " + message);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// These are kept in memory only, so they are lost when the process ends, unlike Unity,
		/// which saves PlayerPrefs to disk.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int def) => prefs.TryGetValue(key, out var v) && v is int i ? i : def;
		public static void DeleteAll() => prefs.Clear();
	}

	public static class Resources
	{
		/// <summary>What the scene registers under each resource path.</summary>
		internal static Dictionary<string, Object> registry = new Dictionary<string, Object>();
		public static Object Load(string path) => registry.TryGetValue(path, out var o) && o ? o : null;
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public static class Application
	{
		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static void Quit() { Debug.Log("Application.Quit"); Engine.quitrequested = true; }
		public static void LoadLevel(int level)
		{
			Debug.Log("Application.LoadLevel " + level);
			// The level number is only logged: any call reloads the current scene, whereas Unity
			// loads the scene with that build index.
			if (Engine.reloadscene != null) Engine.reloadscene(); else Debug.LogError("no scene to reload");
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }
		/// <summary>The wheel's movement this frame, as Input.GetAxis("Mouse ScrollWheel") reads it.</summary>
		public static float wheel;
		public static string inputString { get; set; } = "";

		/// <summary>Presses a key (or mouse button) for the coming frame; release lets it go.</summary>
		public static void press(KeyCode k) { if (held.Add(k)) down.Add(k); }
		public static void release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
		/// <summary>Clears this frame's down and up edges, after the frame ran.</summary>
		public static void endframe() { down.Clear(); up.Clear(); wheel = 0; inputString = ""; }
		internal static void reset() { held.Clear(); endframe(); mousePosition = Vector3.zero; }

		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetKeyUp(KeyCode k) => up.Contains(k);
		public static bool GetKey(string k) => GetKey(keycode(k));
		public static bool GetKeyDown(string k) => GetKeyDown(keycode(k));
		public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
		public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
		public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);

		/// <summary>A key by Unity's input name ("a", "1", "space", "left shift") or by KeyCode name.</summary>
		public static KeyCode keycode(string name)
		{
			if (name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (char.ToLower(name[0]) - 'a');
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			switch (name.ToLower())
			{
				case "space": return KeyCode.Space;
				case "return": case "enter": return KeyCode.Return;
				case "escape": return KeyCode.Escape;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
			}
			return Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
		}

		public static float GetAxis(string axis)
		{
			switch (axis)
			{
				// This returns -1, 0 or 1 at once with no smoothing, unlike Unity's GetAxis, which
				// eases the value toward the pressed direction over several frames.
				case "Horizontal": return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
				case "Vertical": return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
				case "Mouse ScrollWheel": return wheel;
			}
			return 0;
		}
		public static bool GetButton(string b) => buttonkeys(b).Exists(GetKey);
		static List<KeyCode> buttonkeys(string b)
		{
			switch (b)
			{
				case "Jump": return new List<KeyCode> { KeyCode.Space };
				case "Fire1": return new List<KeyCode> { KeyCode.Mouse0, KeyCode.LeftControl };
				case "Fire2": return new List<KeyCode> { KeyCode.Mouse1, KeyCode.LeftAlt };
				case "Submit": return new List<KeyCode> { KeyCode.Return };
				case "Cancel": return new List<KeyCode> { KeyCode.Escape };
			}
			return new List<KeyCode>();
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal bool done; }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : System.Collections.IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string item) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
	}
}
