// Stand-in for UnityEngine.Debug (engine): the log (standard error), lines drawn as no-ops.
using System;

namespace UnityEngine {
	public static class Debug {
		// Where the log goes; the start program or a test may point it elsewhere.
		internal static System.IO.TextWriter log = Console.Error;

		internal static void Write(string kind, object message, Object context) {
			var text = message == null ? "Null" : message.ToString();
			// The context's name is added to the text here; Unity logs the message unchanged and
			// uses the context only to highlight the object.
			lock (log) log.WriteLine(kind + text + (Object.IsNull(context) ? "" : " [" + context.name + "]"));
		}
		public static void Log(object message) { Write("", message, null); }
		public static void Log(object message, Object context) { Write("", message, context); }
		public static void LogWarning(object message) { Write("Warning: ", message, null); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message, context); }
		public static void LogError(object message) { Write("Error: ", message, null); }
		public static void LogError(object message, Object context) { Write("Error: ", message, context); }
		public static void LogException(Exception exception) { Write("Exception: ", exception, null); }
		public static void LogException(Exception exception, Object context) { Write("Exception: ", exception, context); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
	}
}
