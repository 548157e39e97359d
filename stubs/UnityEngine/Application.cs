// Stand-in for UnityEngine.Application (engine): play state, paths, platform; OpenURL/ExternalEval go to the log, Quit ends the loop.
using System;
using System.IO;

namespace UnityEngine {
	public static class Application {
		public static bool isPlaying { get { return !PlayerLoop.editMode; } }
		public static bool isEditor { get { return PlayerLoop.editMode; } }
		// Settings of the stand-in: the start program points these at the data it runs with.
		public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Data").Replace('\\', '/');
		public static string absoluteURL { get; set; } = "";
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void ExternalEval(string script) { Debug.Log("Application.ExternalEval: " + script); }
		public static void Quit() { PlayerLoop.quitRequested = true; }
	}
}
