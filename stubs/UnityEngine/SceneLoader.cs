// Stand-in for Unity's scene loading: builds a scene from the JSON scene file that a run or a test
// makes (objects, prefabs, assets, resources; see the README), setting fields by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Builds a scene from JSON text. load remembers the file's full path for reloads and hands its
	/// text to loadtext. loadtext resets the engine and this class's lists, reads the assets and
	/// prefabs of each file named under "use" before the scene file's own, then builds the scene's
	/// objects. Every object is built inactive and its fields are queued, so they are set only once
	/// all objects and assets exist, and a {"ref": ...} can name one declared later. Resources are
	/// then registered, ScriptableObject assets woken, active flags restored and the roots
	/// activated in file order. A reload asked for through Engine.reloadscene waits for the end of
	/// the frame, destroys the old roots and loads the remembered file again.
	/// </summary>
	public static class SceneLoader
	{
		class pending { public object target; public JsonElement fields; }

		static List<GameObject> roots = new List<GameObject>(), prefabroots = new List<GameObject>();
		static Dictionary<string, Object> named = new Dictionary<string, Object>();
		static List<pending> todo = new List<pending>();
		static List<GameObject> sceneobjects = new List<GameObject>();
		static string lastpath, basedir;
		static bool reloadwanted;

		static SceneLoader()
		{
			Engine.endofframe += () =>
			{
				if (!reloadwanted) return;
				reloadwanted = false;
				// the old scene's objects are destroyed first, with their OnDisable and OnDestroy
				foreach (var r in roots.ToArray()) if (r) Engine.destroynow(r);
				load(lastpath);
			};
		}

		/// <summary>Resets the engine and loads the scene file; Application.LoadLevel(0) loads it again.</summary>
		public static void load(string path)
		{
			lastpath = Path.GetFullPath(path);
			basedir = Path.GetDirectoryName(lastpath);
			loadtext(File.ReadAllText(lastpath));
		}

		/// <summary>Resets the engine and loads a scene given as JSON text.</summary>
		public static void loadtext(string json)
		{
			Engine.reset();
			roots.Clear(); prefabroots.Clear(); named.Clear(); todo.Clear(); sceneobjects.Clear();
			if (lastpath != null) Engine.reloadscene = () => reloadwanted = true;
			var doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }).RootElement;
			var marked = new List<(GameObject go, bool active)>();
			var newassets = new List<Object>();
			var files = new List<JsonElement>();
			if (doc.TryGetProperty("use", out var use))
				foreach (var u in use.EnumerateArray()) files.Add(JsonDocument.Parse(File.ReadAllText(findfile(u.GetString())), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }).RootElement);
			files.Add(doc);
			foreach (var f in files)
			{
				if (f.TryGetProperty("assets", out var assets))
					foreach (var a in assets.EnumerateArray())
					{
						var t = needtype(a.GetProperty("type").GetString());
						var o = (Object)Activator.CreateInstance(t);
						o.name = a.GetProperty("name").GetString();
						Engine.serializerdefaults(o);
						named[o.name] = o;
						Engine.assets.Add(o);
						newassets.Add(o);
						if (a.TryGetProperty("fields", out var fl)) todo.Add(new pending { target = o, fields = fl });
					}
				if (f.TryGetProperty("prefabs", out var prefabs))
					foreach (var p in prefabs.EnumerateArray()) prefabroots.Add(build(p, null, false, marked));
			}
			if (doc.TryGetProperty("objects", out var objects))
				foreach (var o in objects.EnumerateArray()) roots.Add(build(o, null, true, marked));
			foreach (var p in todo) setfields(p.target, p.fields);
			if (doc.TryGetProperty("resources", out var res))
				foreach (var r in res.EnumerateObject())
					Resources.registry[r.Name] = (Object)resolve(r.Value.GetString(), typeof(Object));
			foreach (var a in newassets) if (a is ScriptableObject so) Engine.awakeasset(so);
			// As in Unity, every object holds its own active flag before any Awake runs; then the
			// scene's roots wake in file order.
			foreach (var m in marked) m.go.active = m.active;
			foreach (var g in sceneobjects) g.inscene = true;
			foreach (var r in roots) Engine.activationchanged(r, Engine.hierarchy(r).ToDictionary(g => g, g => false));
		}

		static string findfile(string name)
		{
			for (var d = basedir ?? Directory.GetCurrentDirectory(); d != null; d = Path.GetDirectoryName(d))
				if (File.Exists(Path.Combine(d, name))) return Path.Combine(d, name);
			for (var d = Directory.GetCurrentDirectory(); d != null; d = Path.GetDirectoryName(d))
				if (File.Exists(Path.Combine(d, name))) return Path.Combine(d, name);
			throw new FileNotFoundException("scene file not found: " + name);
		}

		static Type needtype(string name) => Engine.findtype(name) ?? throw new ArgumentException("unknown type in scene: " + name);

		static GameObject build(JsonElement e, Transform parent, bool inscene, List<(GameObject, bool)> marked)
		{
			var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", false);
			go.active = false;
			if (inscene) sceneobjects.Add(go);
			marked.Add((go, !e.TryGetProperty("active", out var a) || a.GetBoolean()));
			if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
			if (e.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
			if (parent != null) { go.transform.parentnode = parent; parent.children.Add(go.transform); }
			if (e.TryGetProperty("position", out var p)) go.transform.localPosition = (Vector3)convert(p, typeof(Vector3));
			if (e.TryGetProperty("rotation", out var r)) go.transform.localRotation = (Quaternion)convert(r, typeof(Quaternion));
			if (e.TryGetProperty("scale", out var s)) go.transform.localScale = (Vector3)convert(s, typeof(Vector3));
			if (e.TryGetProperty("components", out var comps))
				foreach (var c in comps.EnumerateArray())
				{
					var t = needtype(c.GetProperty("type").GetString());
					var comp = t == typeof(Transform) ? go.transform : t == typeof(RectTransform) ? Engine.recttransform(go) : go.GetComponent(t) is Component had && t.GetCustomAttribute<DisallowMultipleComponent>() != null ? had : Engine.addcomponent(go, (Component)Activator.CreateInstance(t), false);
					if (c.TryGetProperty("enabled", out var en) && comp is Behaviour b) b.enabledraw = en.GetBoolean();
					if (c.TryGetProperty("fields", out var fl)) todo.Add(new pending { target = comp, fields = fl });
				}
			if (e.TryGetProperty("children", out var ch))
				foreach (var c in ch.EnumerateArray()) build(c, go.transform, inscene, marked);
			return go;
		}

		/// <summary>An object of the loaded scene (active or not), then a prefab, by its path "A/B/C" or its name.</summary>
		public static GameObject find(string path)
		{
			foreach (var list in new[] { roots, prefabroots })
			{
				var parts = path.Trim('/').Split('/');
				foreach (var r in list.Where(r => r && r.name == parts[0]))
				{
					var t = parts.Length == 1 ? r.transform : r.transform.Find(string.Join("/", parts.Skip(1)));
					if (t != null) return t.gameObject;
				}
			}
			var all = Engine.scene.Where(g => g && g.inscene).Concat(prefabroots.SelectMany(Engine.hierarchy));
			return all.FirstOrDefault(g => pathof(g).EndsWith("/" + path.Trim('/')) || pathof(g) == path.Trim('/'));
		}

		/// <summary>The object's path from its root, as "A/B/C".</summary>
		public static string pathof(GameObject go)
		{
			var s = go.name;
			for (var t = go.transform.parent; t != null; t = t.parent) s = t.name + "/" + s;
			return s;
		}

		static object resolve(string path, Type t)
		{
			if (typeof(GameObject) == t || typeof(Component).IsAssignableFrom(t))
			{
				var go = find(path) ?? (named.TryGetValue(path, out var o) ? o as GameObject : null);
				if (go == null) { Debug.LogWarning("scene: no object " + path); return null; }
				if (t == typeof(GameObject)) return go;
				var c = go.GetComponent(t);
				if (c == null) Debug.LogWarning("scene: no " + t.Name + " on " + path);
				return c;
			}
			if (named.TryGetValue(path, out var asset) && t.IsInstanceOfType(asset)) return asset;
			var pf = find(path);
			if (pf != null && t.IsAssignableFrom(typeof(GameObject))) return pf;
			if (t == typeof(Object) && asset != null) return asset;
			if (typeof(ScriptableObject).IsAssignableFrom(t) || t.IsAbstract) { Debug.LogWarning("scene: no asset " + path + " of type " + t.Name); return null; }
			// art that no asset names: a blank placeholder with its name
			var ph = (Object)Activator.CreateInstance(t);
			ph.name = path;
			named[path] = ph;
			return ph;
		}

		static void setfields(object target, JsonElement fields)
		{
			foreach (var p in fields.EnumerateObject())
			{
				var m = member(target.GetType(), p.Name);
				if (m == null) { Debug.LogWarning("scene: " + target.GetType().Name + " has no field " + p.Name); continue; }
				try
				{
					if (m is FieldInfo f) f.SetValue(target, convert(p.Value, f.FieldType));
					else ((PropertyInfo)m).SetValue(target, convert(p.Value, ((PropertyInfo)m).PropertyType));
				}
				catch (Exception ex) { Debug.LogWarning("scene: " + target.GetType().Name + "." + p.Name + ": " + (ex.InnerException ?? ex).Message); }
			}
		}

		static MemberInfo member(Type t, string name)
		{
			const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var k = t; k != null; k = k.BaseType)
			{
				var f = k.GetField(name, any);
				if (f != null) return f;
				var p = k.GetProperty(name, any);
				if (p != null && p.CanWrite) return p;
			}
			return null;
		}

		/// <summary>A JSON value as a value of the given type; see the README for the forms.</summary>
		public static object convert(JsonElement v, Type t)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("ref", out var r)) return resolve(r.GetString(), t);
			if (t.IsEnum)
				return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt32()) : Enum.Parse(t, v.GetString(), true);
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t);
			if (v.ValueKind == JsonValueKind.Array)
			{
				var n = v.EnumerateArray().ToArray();
				float fl(int i) => i < n.Length ? (float)n[i].GetDouble() : 0;
				if (t == typeof(Vector2)) return new Vector2(fl(0), fl(1));
				if (t == typeof(Vector3)) return new Vector3(fl(0), fl(1), fl(2));
				if (t == typeof(Vector4)) return new Vector4(fl(0), fl(1), fl(2), fl(3));
				if (t == typeof(Quaternion)) return n.Length == 4 ? new Quaternion(fl(0), fl(1), fl(2), fl(3)) : Quaternion.Euler(fl(0), fl(1), fl(2));
				if (t == typeof(Color)) return new Color(fl(0), fl(1), fl(2), n.Length > 3 ? fl(3) : 1);
				if (t == typeof(Rect)) return new Rect(fl(0), fl(1), fl(2), fl(3));
				if (t.IsArray)
				{
					var a = Array.CreateInstance(t.GetElementType(), n.Length);
					for (int i = 0; i < n.Length; i++) a.SetValue(convert(n[i], t.GetElementType()), i);
					return a;
				}
				if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType)
				{
					var l = (IList)Activator.CreateInstance(t);
					foreach (var x in n) l.Add(convert(x, t.GetGenericArguments()[0]));
					return l;
				}
			}
			if (v.ValueKind == JsonValueKind.Object)
			{
				var ct = v.TryGetProperty("type", out var tn) && tn.ValueKind == JsonValueKind.String ? needtype(tn.GetString()) : t;
				object o;
				if (typeof(ScriptableObject).IsAssignableFrom(ct))
				{
					var so = (ScriptableObject)Activator.CreateInstance(ct);
					Engine.serializerdefaults(so);
					Engine.assets.Add(so);
					o = so;
				}
				else { o = Activator.CreateInstance(ct); Engine.serializerdefaults(o); }
				if (v.TryGetProperty("fields", out var fl)) setfields(o, fl);
				else if (!v.TryGetProperty("type", out _)) setfields(o, v);
				if (o is ScriptableObject s) Engine.awakeasset(s);
				return o;
			}
			throw new ArgumentException("cannot read " + v.GetRawText() + " as " + t.Name);
		}
	}
}
