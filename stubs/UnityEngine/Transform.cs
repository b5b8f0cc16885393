// Stand-in for UnityEngine.Transform: a hierarchy of local position, rotation and scale, with world
// values composed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentnode;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		[NonSerialized] Vector3 lpos;
		[NonSerialized] Quaternion lrot = Quaternion.identity;
		[NonSerialized] Vector3 lscale = Vector3.one;

		public Vector3 localPosition { get => lpos; set => lpos = value; }
		public Quaternion localRotation { get => lrot; set => lrot = value.normalized; }
		public Vector3 localScale { get => lscale; set => lscale = value; }
		public Vector3 localEulerAngles { get => lrot.eulerAngles; set => lrot = Quaternion.Euler(value); }

		public Transform parent { get => parentnode; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.parentnode != null) t = t.parentnode; return t; } }
		public int childCount => children.Count;
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException in this stub,
		/// whereas Unity throws a UnityException reporting that the child is out of bounds.
		/// </summary>
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetParent(Transform p, bool worldpositionstays)
		{
			if (ReferenceEquals(p, parentnode)) return;
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			var before = Engine.activestates(gameObject);
			parentnode?.children.Remove(this);
			parentnode = p;
			p?.children.Add(this);
			if (worldpositionstays)
			{
				position = wp; rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				lscale = new Vector3(div(ws.x, ps.x), div(ws.y, ps.y), div(ws.z, ps.z));
			}
			Engine.activationchanged(gameObject, before);
		}
		static float div(float a, float b) => b == 0 ? a : a / b;

		public Vector3 position
		{
			get => parentnode == null ? lpos : parentnode.TransformPoint(lpos);
			set => lpos = parentnode == null ? value : parentnode.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentnode == null ? lrot : parentnode.rotation * lrot;
			set => lrot = (parentnode == null ? value : Quaternion.Inverse(parentnode.rotation) * value).normalized;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentnode == null ? lscale : Vector3.Scale(parentnode.lossyScale, lscale);
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = lpos + lrot * Vector3.Scale(lscale, p);
			return parentnode == null ? v : parentnode.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentnode != null) p = parentnode.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(lrot) * (p - lpos);
			return new Vector3(div(v.x, lscale.x), div(v.y, lscale.y), div(v.z, lscale.z));
		}

		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
		public void Rotate(Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRotation = lrot * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
		public void Rotate(Vector3 axis, float angle, Space space)
		{
			if (space == Space.Self) localRotation = lrot * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		/// <summary>
		/// Only this two-argument overload exists here, while Unity also offers LookAt with a
		/// Transform target and overloads where worldUp defaults to Vector3.up.
		/// </summary>
		public void LookAt(Vector3 point, Vector3 worldup)
		{
			Vector3 d = point - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldup);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
	}
}
