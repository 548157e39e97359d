// Stand-in for UnityEngine.Transform (engine): hierarchy and position math.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Keeps each node's local position, rotation and scale with a parent link and a child list,
	/// and works out world values by walking the parent chain recursively with its own quaternion
	/// math. SetParent records the subtree's active states and, when asked, the world pose, then
	/// relinks through SetParentRaw and restores that pose. Last, it either registers the object or
	/// passes the old states to GameObject.ApplyActivationChange.
	/// </summary>
	public class Transform : Component, IEnumerable {
		Vector3 localPositionValue;
		Quaternion localRotationValue = new Quaternion(0f, 0f, 0f, 1f);
		Vector3 localScaleValue = new Vector3(1f, 1f, 1f);
		Vector3? localEulerHint;
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = Normalize(value); localEulerHint = null; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

		public Vector3 position {
			get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
			set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentValue == null ? localRotationValue : Mul(parentValue.rotation, localRotationValue); }
			set { localRotation = parentValue == null ? value : Mul(Inverse(parentValue.rotation), value); }
		}
		public Vector3 eulerAngles { get { return ToEuler(rotation); } set { rotation = FromEuler(value); } }
		public Vector3 localEulerAngles {
			get { return localEulerHint ?? ToEuler(localRotationValue); }
			set { localRotationValue = FromEuler(value); localEulerHint = value; }
		}
		/// <summary>
		/// In this stub the world scale is just the per-axis product of local scales up the chain,
		/// ignoring parent rotation, whereas Unity derives lossyScale from the world matrix, so
		/// rotated parents with non-uniform scale give other values there.
		/// </summary>
		public Vector3 lossyScale {
			get {
				var s = localScaleValue;
				if (parentValue == null) return s;
				var p = parentValue.lossyScale;
				return new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
			}
		}
		public Vector3 forward { get { return Rotate(rotation, new Vector3(0f, 0f, 1f)); } }
		public Vector3 right { get { return Rotate(rotation, new Vector3(1f, 0f, 0f)); } }
		public Vector3 up { get { return Rotate(rotation, new Vector3(0f, 1f, 0f)); } }

		public Vector3 TransformPoint(Vector3 p) {
			var s = localScaleValue;
			var local = Add(localPositionValue, Rotate(localRotationValue, new Vector3(p.x * s.x, p.y * s.y, p.z * s.z)));
			return parentValue == null ? local : parentValue.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (parentValue != null) p = parentValue.InverseTransformPoint(p);
			var d = new Vector3(p.x - localPositionValue.x, p.y - localPositionValue.y, p.z - localPositionValue.z);
			return DivScale(Rotate(Inverse(localRotationValue), d), localScaleValue);
		}
		public Vector3 TransformVector(Vector3 v) {
			var s = localScaleValue;
			var local = Rotate(localRotationValue, new Vector3(v.x * s.x, v.y * s.y, v.z * s.z));
			return parentValue == null ? local : parentValue.TransformVector(local);
		}
		public Vector3 InverseTransformVector(Vector3 v) {
			if (parentValue != null) v = parentValue.InverseTransformVector(v);
			return DivScale(Rotate(Inverse(localRotationValue), v), localScaleValue);
		}
		public Vector3 TransformDirection(Vector3 d) { return Rotate(rotation, d); }

		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			var p = position;
			var f = new Vector3(worldPosition.x - p.x, worldPosition.y - p.y, worldPosition.z - p.z);
			if (Dot(f, f) < 1e-12f) return;
			rotation = LookRotation(f, worldUp);
		}

		// Hierarchy.
		public Transform parent { get { return parentValue; } set { SetParent(value, true); } }
		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays) {
			if (ReferenceEquals(newParent, parentValue)) return;
			for (var t = newParent; t != null; t = t.parentValue) if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
			Vector3 wp = default(Vector3), ws = default(Vector3); Quaternion wr = default(Quaternion);
			if (worldPositionStays) { wp = position; wr = rotation; ws = lossyScale; }
			var all = new List<GameObject>();
			gameObject.CollectTree(all);
			var before = new bool[all.Count];
			for (int i = 0; i < all.Count; i++) before[i] = all[i].activeInHierarchy;
			SetParentRaw(newParent);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				var ps = newParent == null ? new Vector3(1f, 1f, 1f) : newParent.lossyScale;
				localScaleValue = DivScale(ws, ps);
			}
			if (newParent != null && newParent.gameObject.registered && !gameObject.registered) gameObject.Register();
			else GameObject.ApplyActivationChange(all, before);
		}
		internal void SetParentRaw(Transform newParent) {
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = newParent;
			if (newParent != null) newParent.children.Add(this);
		}
		// A RectTransform (or other Transform kind) replaces this one on the same object.
		internal void TakeOver(Transform old) {
			CopyLocalFrom(old);
			parentValue = old.parentValue;
			if (parentValue != null) parentValue.children[parentValue.children.IndexOf(old)] = this;
			foreach (var c in old.children) { c.parentValue = this; children.Add(c); }
			old.children.Clear();
			old.parentValue = null;
			old.destroyed = true;
		}
		internal void CopyLocalFrom(Transform src) {
			localPositionValue = src.localPositionValue;
			localRotationValue = src.localRotationValue;
			localScaleValue = src.localScaleValue;
			localEulerHint = src.localEulerHint;
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentValue) if (ReferenceEquals(t, p)) return true; return false; }
		public Transform Find(string path) {
			var t = this;
			foreach (var part in path.Split('/')) {
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (var c in t.children) if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public int GetSiblingIndex() { return parentValue == null ? RootSiblings().IndexOf(this) : parentValue.children.IndexOf(this); }
		/// <summary>
		/// For a transform with no parent this stub changes nothing, unlike Unity, which reorders
		/// the scene's root objects.
		/// </summary>
		public void SetSiblingIndex(int index) {
			var list = parentValue == null ? null : parentValue.children;
			if (list == null) return;
			list.Remove(this);
			if (index < 0) index = 0;
			if (index > list.Count) index = list.Count;
			list.Insert(index, this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		List<Transform> RootSiblings() {
			var r = new List<Transform>();
			foreach (var go in GameObject.live) if (go.transform.parentValue == null) r.Add(go.transform);
			return r;
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// Quaternion and vector math on the plain fields, so the hierarchy math stands on its own.
		static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		static Vector3 Unit(Vector3 v) { float m = (float)Math.Sqrt(Dot(v, v)); return m < 1e-12f ? new Vector3(0f, 0f, 0f) : new Vector3(v.x / m, v.y / m, v.z / m); }
		static Vector3 DivScale(Vector3 v, Vector3 s) { return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z); }
		static Quaternion Mul(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		static Quaternion Inverse(Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n < 1e-12f) return new Quaternion(0f, 0f, 0f, 1f);
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}
		static Quaternion Normalize(Quaternion q) {
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (n < 1e-12f) return new Quaternion(0f, 0f, 0f, 1f);
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}
		static Vector3 Rotate(Quaternion q, Vector3 v) {
			// v' = v + 2w(u x v) + 2(u x (u x v)), u = (x, y, z)
			var u = new Vector3(q.x, q.y, q.z);
			var t = Cross(u, v);
			t = new Vector3(2f * t.x, 2f * t.y, 2f * t.z);
			var c = Cross(u, t);
			return new Vector3(v.x + q.w * t.x + c.x, v.y + q.w * t.y + c.y, v.z + q.w * t.z + c.z);
		}
		static Quaternion Axis(float deg, float ax, float ay, float az) {
			double h = deg * Math.PI / 360.0;
			float s = (float)Math.Sin(h);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
		}
		// The engine's Euler order: Z first, then X, then Y.
		static Quaternion FromEuler(Vector3 e) { return Mul(Axis(e.y, 0f, 1f, 0f), Mul(Axis(e.x, 1f, 0f, 0f), Axis(e.z, 0f, 0f, 1f))); }
		static Vector3 ToEuler(Quaternion q) {
			q = Normalize(q);
			// Rotation matrix entries of R = Ry * Rx * Rz.
			double x = q.x, y = q.y, z = q.z, w = q.w;
			double m12 = 2 * (y * z - w * x);
			double sx = -m12;
			double ex, ey, ez;
			if (sx > 0.99999) {
				ex = Math.PI / 2;
				ey = Math.Atan2(2 * (x * y - w * z), 1 - 2 * (y * y + z * z));
				ez = 0;
			} else if (sx < -0.99999) {
				ex = -Math.PI / 2;
				ey = Math.Atan2(-2 * (x * y - w * z), 1 - 2 * (y * y + z * z));
				ez = 0;
			} else {
				ex = Math.Asin(sx);
				ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
			}
			return new Vector3(Deg(ex), Deg(ey), Deg(ez));
		}
		static float Deg(double r) {
			double d = r * 180.0 / Math.PI;
			d %= 360.0;
			if (d < 0) d += 360.0;
			if (d == 0 || d > 359.9999) d = 0;
			return (float)d;
		}
		static Quaternion LookRotation(Vector3 forward, Vector3 up) {
			var f = Unit(forward);
			var r = Unit(Cross(up, f));
			if (Dot(r, r) < 1e-12f) r = Unit(Cross(new Vector3(0f, 1f, 0f), f));
			if (Dot(r, r) < 1e-12f) r = new Vector3(1f, 0f, 0f);
			var u = Cross(f, r);
			// Matrix columns r, u, f to quaternion.
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			if (trace > 0f) {
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				return Normalize(new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s));
			} else if (m00 > m11 && m00 > m22) {
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				return Normalize(new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s));
			} else if (m11 > m22) {
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				return Normalize(new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s));
			} else {
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				return Normalize(new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s));
			}
		}
	}
}
