// Stand-in for UnityEngine.Gizmos and GL (engine): editor drawing and immediate-mode drawing, which draw nothing here.
namespace UnityEngine {
	public static class Gizmos {
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		// The icons that the scene view showed this frame (name at position).
		public static readonly System.Collections.Generic.List<string> icons = new System.Collections.Generic.List<string>();
		public static void DrawIcon(Vector3 center, string name) { icons.Add(name + " at " + center); }
	}

	public static class GL {
		public const int QUADS = 7;

		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void TexCoord2(float x, float y) { }
		public static void Vertex3(float x, float y, float z) { }
	}
}
