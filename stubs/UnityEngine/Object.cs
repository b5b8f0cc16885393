// Stand-in for UnityEngine's object model: Object (Unity null), GameObject, Component, Behaviour,
// MonoBehaviour and ScriptableObject, with activation, the Find family, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextid = 1;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal int id = nextid++;
		[NonSerialized] string objname = "";

		public virtual string name { get => objname; set => objname = value ?? ""; }
		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool isnull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !isnull(o);
		public static bool operator ==(Object a, Object b)
		{
			bool an = isnull(a), bn = isnull(b);
			return (an || bn) ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : (o == null && isnull(this));
		public override int GetHashCode() => id;

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.clone(original, null, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.clone(original, null, position, rotation);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (obj) Engine.destroylater(obj, t); }
		public static void DestroyObject(Object obj) => Destroy(obj, 0f);

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type t)
		{
			var found = new List<Object>();
			foreach (var go in Engine.scene.ToArray())
				if (go && go.activeInHierarchy)
					foreach (var c in go.components) if (c && t.IsInstanceOfType(c)) found.Add(c);
			if (t.IsAssignableFrom(typeof(GameObject)))
				found.AddRange(Engine.scene.Where(g => g && g.activeInHierarchy));
			found.AddRange(Engine.assets.Where(a => a && t.IsInstanceOfType(a)));
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true;
		[NonSerialized] internal bool inscene;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inscene)
		{
			this.name = name;
			this.inscene = inscene;
			var tr = new Transform();
			tr.attach(this);
			components.Add(tr);
			Engine.register(this);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => inscene && active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			// A destroyed object ignores SetActive here and returns quietly, whereas Unity throws
			// a MissingReferenceException when a destroyed GameObject is used.
			if (destroyed) return;
			var before = Engine.activestates(this);
			active = value;
			Engine.activationchanged(this, before);
		}

		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t);
			return Engine.addcomponent(this, c);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
		public Component GetComponentInChildren(Type t, bool inactive) => GetComponentsInChildren(t, inactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren(typeof(T), false).Cast<T>().ToArray();
		public T[] GetComponentsInChildren<T>(bool inactive) => GetComponentsInChildren(typeof(T), inactive).Cast<T>().ToArray();
		public Component[] GetComponentsInChildren(Type t, bool inactive = false)
		{
			var list = new List<Component>();
			Engine.collect(this, t, inactive, list);
			return list.ToArray();
		}
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component GetComponentInParent(Type t)
		{
			// This walk also returns components on inactive objects, while Unity's
			// GetComponentInParent without includeInactive returns only those on active
			// GameObjects.
			for (var tr = transform; tr != null; tr = tr.parent)
			{
				var c = tr.gameObject.GetComponent(t);
				if (c != null) return c;
			}
			return null;
		}

		public void SendMessage(string method) => Engine.sendmessage(this, method, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, object value) => Engine.sendmessage(this, method, value, true, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, SendMessageOptions options) => Engine.sendmessage(this, method, null, false, options);
		public void SendMessage(string method, object value, SendMessageOptions options) => Engine.sendmessage(this, method, value, true, options);

		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			string[] parts = path.Split('/');
			foreach (var go in Engine.scene.ToArray())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				var tr = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--) { tr = tr.parent; ok = tr != null && tr.name == parts[i]; }
				if (ok && (!name.StartsWith("/") || tr.parent == null)) return go;
			}
			return null;
		}
		/// <summary>
		/// A tag that is not defined just matches nothing here, so this gives null and
		/// FindGameObjectsWithTag an empty array, unlike Unity, which throws a UnityException for
		/// an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		internal void attach(GameObject go) { owner = go; }
		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;
		public override string name { get => owner != null ? owner.name : base.name; set { if (owner != null) owner.name = value; else base.name = value; } }
		public string tag { get => owner.tag; set => owner.tag = value; }
		public bool CompareTag(string t) => owner.tag == t;
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool inactive) => owner.GetComponentsInChildren<T>(inactive);
		public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
		public void SendMessage(string method) => owner.SendMessage(method);
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool isenabled = true;
		public bool enabled
		{
			get => isenabled;
			set
			{
				if (isenabled == value) return;
				isenabled = value;
				Engine.enabledchanged(this);
			}
		}
		internal bool enabledraw { get => isenabled; set => isenabled = value; }
		public bool isActiveAndEnabled => isenabled && owner != null && owner.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.startcoroutine(this, routine, null);
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type t)
		{
			var so = (ScriptableObject)Activator.CreateInstance(t);
			so.name = "";
			Engine.serializerdefaults(so);
			Engine.assets.Add(so);
			Engine.awakeasset(so);
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
	}
}
