// Stand-in for UnityEngine.RenderSettings (engine): the scene's fog settings, kept as values.
namespace UnityEngine {
	public static class RenderSettings {
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity { get; set; } = 0.01f;
	}
}
