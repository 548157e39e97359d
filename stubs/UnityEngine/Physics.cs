// Stand-in for UnityEngine.Ray, RaycastHit, Physics, Collider and BoxCollider (engine): ray casts against the scene's box colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Ray {
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
		public override string ToString() { return string.Format("Origin: {0}, Dir: {1}", m_Origin, m_Direction); }
	}

	public struct RaycastHit {
		internal Collider m_Collider;
		Vector3 m_Point;
		Vector3 m_Normal;
		float m_Distance;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance) { m_Collider = collider; m_Point = point; m_Normal = normal; m_Distance = distance; }

		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
	}

	public class Collider : Component {
		bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }

		// World-space box around the collider.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// A ray from inside the collider does not hit it, as in the engine.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default(RaycastHit);
			float distance; Vector3 normal;
			if (!Usable || !IntersectRay(ray, out distance, out normal) || distance > maxDistance) return false;
			hitInfo = new RaycastHit(this, ray.GetPoint(distance), normal, distance);
			return true;
		}
		internal virtual bool IntersectRay(Ray ray, out float distance, out Vector3 normal) { distance = 0f; normal = Vector3.zero; return false; }
		internal bool Usable { get { return !destroyed && enabledValue && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds {
			get {
				Vector3 e = size * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++) {
					Vector3 corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
					b.Encapsulate(transform.TransformPoint(center + corner));
				}
				return b;
			}
		}

		// Tested in the box's own space: a point maps linearly there, so the distance along the unit world ray stays the same.
		internal override bool IntersectRay(Ray ray, out float distance, out Vector3 normal) {
			normal = Vector3.zero;
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformVector(ray.direction);
			Bounds local = new Bounds(center, new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
			int axis; bool inside;
			if (float.IsNaN(o.x + o.y + o.z + d.x + d.y + d.z) || float.IsInfinity(d.x + d.y + d.z)) { distance = 0f; return false; }
			if (!local.Slab(o, d, out distance, out axis, out inside) || inside || axis < 0) return false;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0f ? -1f : 1f;
			// A face normal goes to world space by the inverse transpose: a mirrored or stretched box keeps its outward normals.
			Vector3 s = transform.lossyScale;
			normal = transform.TransformDirection(new Vector3(n.x / s.x, n.y / s.y, n.z / s.z)).normalized;
			return true;
		}
	}

	public static class Physics {
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask) {
			var hits = new List<RaycastHit>();
			foreach (var go in GameObject.live.ToArray()) {
				if (go.destroyed || (layerMask & (1 << (go.layer & 31))) == 0 || !go.activeInHierarchy) continue;
				foreach (var c in go.components.ToArray()) {
					var col = c as Collider;
					if (col == null || !col.Usable) continue;
					RaycastHit hit;
					if (col.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			var hits = Cast(ray, maxDistance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}
		// Nearest first.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			// Unity gives RaycastAll results in no set order, so the nearest-first sorting belongs
			// only to this stub.
			if (direction.sqrMagnitude == 0f) return new RaycastHit[0];
			return Cast(new Ray(origin, direction), maxDistance, layerMask).ToArray();
		}
	}
}
