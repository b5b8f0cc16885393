// Stand-in for Unity's 3D world: cameras, layers, colliders and physics queries against their
// bounds, triggers and collisions, the mouse messages, rigidbodies, renderers, audio, the legacy
// Animation component and the NavMeshAgent (UnityEngine.AI; no navmesh: paths are straight lines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5;
		public bool orthographic;
		public int cullingMask = -1;
		public float aspect => (float)Screen.width / Screen.height;
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
		public static Camera[] allCameras => FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();

		float halfheight(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = halfheight(l.z), w = h * aspect;
			return new Vector3((l.x / w + 1) / 2, (l.y / h + 1) / 2, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = halfheight(v.z), w = h * aspect;
			return transform.position + transform.rotation * new Vector3((v.x * 2 - 1) * w, (v.y * 2 - 1) * h, v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		public Ray ViewportPointToRay(Vector3 v)
		{
			if (orthographic) { var o = ViewportToWorldPoint(new Vector3(v.x, v.y, 0)); return new Ray(o, transform.forward); }
			return new Ray(transform.position, ViewportToWorldPoint(new Vector3(v.x, v.y, 1)) - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
	}

	public struct LayerMask
	{
		public int value;
		static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>
		/// Layers past the built-in ones get an empty name here. Unity returns the names set in the
		/// project's tag manager.
		/// </summary>
		public static string LayerToName(int layer) => layer >= 0 && layer < builtin.Length ? builtin[layer] : "";
	}

	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider ? collider.transform : null;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider ? collider.gameObject : null;
		public Transform transform => collider ? collider.transform : null;
	}

	public class Collider : Component
	{
		public bool isTrigger;
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public Vector3 center;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		/// <summary>The local box this collider fills, before the transform.</summary>
		protected virtual Bounds local => new Bounds(center, Vector3.one);
		/// <summary>The world-axis box around the local box, through the transform.</summary>
		public virtual Bounds bounds
		{
			get
			{
				var l = local; var b = new Bounds(transform.TransformPoint(l.min), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? l.min.x : l.max.x, (i & 2) == 0 ? l.min.y : l.max.y, (i & 4) == 0 ? l.min.z : l.max.z)));
				return b;
			}
		}
		internal bool live => this && enabled && gameObject.activeInHierarchy;
	}
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		protected override Bounds local => new Bounds(center, size);
	}
	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		public int direction = 1;
		protected override Bounds local { get { var s = Vector3.one * radius * 2; s[direction] = Math.Max(height, radius * 2); return new Bounds(center, s); } }
	}
	/// <summary>
	/// SimpleMove here always returns true and does not stop at colliders. Unity's collides,
	/// applies gravity and returns whether the controller is grounded.
	/// </summary>
	public class CharacterController : CapsuleCollider
	{
		public Vector3 velocity { get; private set; }
		/// <summary>Moves at the speed given (units a second) over this frame, without gravity.</summary>
		public bool SimpleMove(Vector3 speed) { speed.y = 0; velocity = speed; transform.position += speed * Time.deltaTime; return true; }
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true, isKinematic;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static bool queriesHitTriggers = true;

		static IEnumerable<RaycastHit> cast(Ray ray, float radius, float max, int mask, QueryTriggerInteraction q)
		{
			bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.live || (mask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !triggers)) continue;
				// Queries test the collider's world-axis bounding box, so a rotated box or a
				// capsule is hit across its corners. Unity tests the true shape.
				var b = c.bounds;
				b.Expand(radius * 2);
				if (b.Contains(ray.origin)) continue; // a ray that starts inside a collider does not hit it
				if (!b.IntersectRay(ray, out float d) || d > max) continue;
				var p = ray.GetPoint(d);
				var n = Vector3.zero;
				for (int i = 0; i < 3; i++)
				{
					if (Math.Abs(p[i] - b.min[i]) < 1e-3f) { n[i] = -1; break; }
					if (Math.Abs(p[i] - b.max[i]) < 1e-3f) { n[i] = 1; break; }
				}
				yield return new RaycastHit { point = p - n * radius, normal = n, distance = d, collider = c };
			}
		}
		static bool first(IEnumerable<RaycastHit> hits, out RaycastHit hit)
		{
			hit = default;
			var l = hits.OrderBy(h => h.distance).ToList();
			if (l.Count == 0) return false;
			hit = l[0];
			return true;
		}

		public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
			first(cast(new Ray(origin, dir), 0, max, mask, q), out hit);
		public static bool Raycast(Ray ray, out RaycastHit hit, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
			first(cast(ray, 0, max, mask, q), out hit);
		public static RaycastHit[] RaycastAll(Ray ray, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
			cast(ray, 0, max, mask, q).ToArray();
		public static bool SphereCast(Vector3 origin, float radius, Vector3 dir, out RaycastHit hit, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
			first(cast(new Ray(origin, dir), radius, max, mask, q), out hit);
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 dir, float max = float.PositiveInfinity, int mask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
			cast(new Ray(origin, dir), radius, max, mask, q).ToArray();

		// ---- triggers, collisions and the mouse ----
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Collider under, pressed;

		// renderers seen by a camera last frame, for OnBecameVisible / OnBecameInvisible
		static HashSet<Renderer> seen = new HashSet<Renderer>();

		static void visibility()
		{
			var cams = Camera.allCameras;
			foreach (var r in Object.FindObjectsOfType<Renderer>().Concat(seen.ToArray()).Distinct().ToList())
			{
				bool now = r && r.enabled && r.gameObject.activeInHierarchy && cams.Any(c =>
				{
					var v = c.WorldToViewportPoint(r.bounds.center);
					return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1 && (c.cullingMask & (1 << r.gameObject.layer)) != 0;
				});
				if (now == seen.Contains(r)) continue;
				if (now) seen.Add(r); else seen.Remove(r);
				if (r) Engine.sendmessage(r.gameObject, now ? "OnBecameVisible" : "OnBecameInvisible", null, false, SendMessageOptions.DontRequireReceiver);
			}
		}

		[ModuleInitializer]
		internal static void hook()
		{
			Engine.aftergui += visibility;
			Engine.fixedstep += contacts;
			Engine.beforeupdate += mouse;
			Engine.onreset += () => { touching.Clear(); under = pressed = null; seen.Clear(); };
			Commands.screenpoint = go =>
			{
				if (go.transform is RectTransform) return go.transform.position;
				var cam = Camera.main;
				if (!cam) return null;
				var c = go.GetComponent<Collider>();
				return cam.WorldToScreenPoint(c && c.enabled ? c.bounds.center : go.transform.position);
			};
		}

		/// <summary>
		/// Only enter and exit messages go out, once per change of contact. Unity also sends
		/// OnTriggerStay and OnCollisionStay on every physics step while two colliders touch.
		/// </summary>
		static void contacts()
		{
			var all = Object.FindObjectsOfType<Collider>().Where(c => c.live).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!body(a) && !body(b)) continue;
					if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
					if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
				}
			foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) contact(p, true);
			foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) contact(p, false);
			touching = now;
		}

		/// <summary>A rigidbody or a character controller makes contacts, as in Unity.</summary>
		static bool body(Collider c) => c.attachedRigidbody != null || c is CharacterController;

		static void contact((Collider a, Collider b) p, bool enter)
		{
			bool trigger = p.a.isTrigger || p.b.isTrigger;
			foreach (var (me, other) in new[] { (p.a, p.b), (p.b, p.a) })
			{
				if (!me || !other) continue;
				if (trigger) Engine.sendmessage(me.gameObject, enter ? "OnTriggerEnter" : "OnTriggerExit", other, true, SendMessageOptions.DontRequireReceiver);
				else Engine.sendmessage(me.gameObject, enter ? "OnCollisionEnter" : "OnCollisionExit", new Collision { collider = other }, true, SendMessageOptions.DontRequireReceiver);
			}
		}

		static void mouse()
		{
			var cam = Camera.main;
			Collider hit = null;
			if (cam && Raycast(cam.ScreenPointToRay(Input.mousePosition), out var h, float.PositiveInfinity, cam.cullingMask & DefaultRaycastLayers)) hit = h.collider;
			if (hit != under)
			{
				if (under) send(under, "OnMouseExit");
				under = hit;
				if (under) send(under, "OnMouseEnter");
			}
			if (!under) { pressed = null; return; }
			send(under, "OnMouseOver");
			if (Input.GetMouseButtonDown(0)) { pressed = under; if (Commands.clicked != under.gameObject) send(under, "OnMouseDown"); }
			if (Input.GetMouseButtonUp(0))
			{
				if (Commands.clicked != under.gameObject) { send(under, "OnMouseUp"); if (pressed == under) send(under, "OnMouseUpAsButton"); }
				pressed = null;
			}
		}
		static void send(Collider c, string m) => Engine.sendmessage(c.gameObject, m, null, false, SendMessageOptions.DontRequireReceiver);
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool receiveShadows = true;
		public Material[] sharedMaterials = new Material[0];
		public Material sharedMaterial { get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null; set => sharedMaterials = new[] { value }; }
		public Material material
		{
			get
			{
				// Unity gives a renderer its own copy of the shared material on first access. This
				// returns the shared material itself, so changes reach every renderer that uses
				// it.
				if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material { name = name } };
				return sharedMaterials[0];
			}
			set => sharedMaterial = value;
		}
		/// <summary>
		/// Bounds are a box the size of the lossy scale, centred on the position; Unity's come from
		/// the mesh.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float until = -1;
		public bool isPlaying => clip && (loop ? until >= 0 : Time.time < until);
		public void Play() { if (clip) until = Time.time + clip.length; }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers, PlayNow }

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
	}
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1;
		public bool enabled;
		public WrapMode wrapMode;
		public float length => clip ? clip.length : 0;
	}

	/// <summary>Legacy animation: named clips with lengths; Play starts one, queued clips follow when it ends.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		[NonSerialized] Dictionary<string, AnimationState> states;
		[NonSerialized] List<string> queue = new List<string>();
		[NonSerialized] AnimationState playing;

		Dictionary<string, AnimationState> all()
		{
			if (states != null) return states;
			states = new Dictionary<string, AnimationState>();
			foreach (var c in clips.Concat(new[] { clip }).Where(c => c))
				states[c.name] = new AnimationState { name = c.name, clip = c, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
			return states;
		}
		public AnimationState this[string name] => all().TryGetValue(name, out var s) ? s : null;
		public IEnumerator GetEnumerator() => all().Values.ToList().GetEnumerator();
		public bool isPlaying => playing != null;
		public bool IsPlaying(string name) => playing != null && playing.name == name;
		public bool Play(string name)
		{
			var s = this[name];
			if (s == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			if (playing != null) playing.enabled = false;
			playing = s; s.time = 0; s.enabled = true;
			return true;
		}
		public AnimationState CrossFadeQueued(string name) => CrossFadeQueued(name, 0.3f, QueueMode.CompleteOthers);
		/// <summary>
		/// The fade length is ignored: a PlayNow call, or any call while nothing plays, switches at
		/// once, where Unity blends over fade seconds.
		/// </summary>
		public AnimationState CrossFadeQueued(string name, float fade, QueueMode mode)
		{
			if (mode == QueueMode.PlayNow || playing == null) { queue.Clear(); Play(name); }
			else queue.Add(name);
			return this[name];
		}
		public void Stop() { if (playing != null) playing.enabled = false; playing = null; queue.Clear(); }
		void Start() { if (playAutomatically && clip && playing == null) Play(clip.name); }
		void Update()
		{
			if (playing == null) return;
			playing.time += Time.deltaTime * playing.speed;
			if (playing.time < playing.length) return;
			// PingPong wraps the time like Loop here instead of running the clip backwards.
			if (queue.Count > 0) { var next = queue[0]; queue.RemoveAt(0); Play(next); }
			else if (playing.wrapMode == WrapMode.Loop || playing.wrapMode == WrapMode.PingPong) playing.time %= Math.Max(playing.length, 1e-5f);
			else if (playing.wrapMode != WrapMode.ClampForever) Stop();
		}
	}
}

namespace UnityEngine.AI
{
	/// <summary>Moves its transform toward the destination along a straight line: by velocity when the code sets it that frame, else by desiredVelocity.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance, radius = 0.5f, height = 2;
		public bool updateRotation = true, updatePosition = true, isStopped;
		[NonSerialized] bool path, velocityset;
		[NonSerialized] Vector3 target, vel;

		/// <summary>
		/// Always false, because paths are never computed. In Unity it is true while a requested
		/// path is being worked out.
		/// </summary>
		public bool pathPending => false;
		public Vector3 destination { get => path ? target : transform.position; set => SetDestination(value); }
		public bool SetDestination(Vector3 d) { target = d; path = true; return true; }
		public void ResetPath() { path = false; }
		public float remainingDistance => path ? Vector3.Distance(transform.position, target) : 0;
		public Vector3 steeringTarget => path ? target : transform.position;
		public Vector3 desiredVelocity
		{
			get
			{
				if (!path || isStopped) return Vector3.zero;
				var d = target - transform.position;
				return d.magnitude <= Math.Max(stoppingDistance, 1e-3f) ? Vector3.zero : d.normalized * speed;
			}
		}
		public Vector3 velocity { get => vel; set { vel = value; velocityset = true; } }

		[ModuleInitializer]
		internal static void hook() { Engine.afterupdate += () => { foreach (var a in FindObjectsOfType<NavMeshAgent>()) if (a.isActiveAndEnabled) a.move(); }; }

		void move()
		{
			var v = velocityset ? vel : desiredVelocity;
			vel = v;
			velocityset = false;
			if (v.sqrMagnitude < 1e-10f || !updatePosition) return;
			var step = v * Time.deltaTime;
			if (path && !isStopped && step.magnitude > remainingDistance) step = target - transform.position;
			transform.position += step;
			if (updateRotation && new Vector3(step.x, 0, step.z).sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(new Vector3(step.x, 0, step.z));
		}
	}
}
