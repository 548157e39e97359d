// Stand-in for UnityEngine.SystemInfo, QualitySettings, QualityLevel, RuntimePlatform and StackTraceUtility (engine).
using System;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform {
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public static class SystemInfo {
		static string model;
		public static string deviceModel {
			get {
				if (model == null) {
					const string dmi = "/sys/devices/virtual/dmi/id/product_name";
					try { model = File.Exists(dmi) ? File.ReadAllText(dmi).Trim() : ""; } catch (Exception) { model = ""; }
					if (model.Length == 0) model = Environment.MachineName;
				}
				return model;
			}
		}
	}

	public enum QualityLevel { Fastest = 0, Fast = 1, Simple = 2, Good = 3, Beautiful = 4, Fantastic = 5 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

	public static class QualitySettings {
		internal static int level = 3;
		/// <summary>
		/// This gives the internal level, which is 3 unless changed. Unity gives the level chosen
		/// in the project's quality settings.
		/// </summary>
		public static int GetQualityLevel() { return level; }
		public static int antiAliasing { get; set; }
	}

	public static class StackTraceUtility {
		public static string ExtractStackTrace() { return Environment.StackTrace; }
	}
}
