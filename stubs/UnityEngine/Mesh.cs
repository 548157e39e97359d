// Stand-in for UnityEngine.Mesh and MeshFilter (engine): vertex and triangle data; nothing is drawn.
using System;

namespace UnityEngine {
	public class Mesh : Object {
		Vector3[] verts = new Vector3[0];
		int[] tris = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
		// As in the engine, triangles that name a vertex that doesn't exist are refused.
		public int[] triangles {
			get { return (int[])tris.Clone(); }
			set {
				int[] t = value ?? new int[0];
				if (t.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return; }
				foreach (int i in t) if (i < 0 || i >= verts.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return; }
				tris = (int[])t.Clone();
			}
		}
		public void Clear() { verts = new Vector3[0]; tris = new int[0]; }
		internal Mesh Copy() { Mesh m = new Mesh(); m.name = name + " Instance"; m.verts = verts; m.tris = tris; return m; }
	}

	public class MeshFilter : Component {
		Mesh shared; bool owned;
		public Mesh sharedMesh { get { return shared; } set { shared = value; owned = false; } }
		// Reading mesh gives this filter its own copy of the shared mesh, as the engine does.
		public Mesh mesh {
			get {
				if (shared == null) { shared = new Mesh(); owned = true; }
				else if (!owned) { shared = shared.Copy(); owned = true; }
				return shared;
			}
			set { shared = value; owned = value != null; }
		}
	}
}
