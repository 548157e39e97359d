// Stand-in for UnityEngine.Screen (engine): the window size and orientation, set by the device stand-in.
namespace UnityEngine {
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Screen {
		static int widthValue = 1280, heightValue = 720;

		public static int width { get { return widthValue; } }
		public static int height { get { return heightValue; } }
		public static float dpi { get; internal set; } = 96f;
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		// The device stand-in and tests change the window size here.
		internal static void SetSize(int w, int h) { widthValue = w; heightValue = h; }
	}
}
