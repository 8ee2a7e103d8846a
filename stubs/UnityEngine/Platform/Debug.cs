// Stand-in for UnityEngine.Debug (Unity 4 engine): log lines written to the host's output; drawing calls do nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		/// <summary>
		/// Unity also logs the exception's stack trace; here only the type name and message are
		/// written.
		/// </summary>
		public static void LogException(Exception exception) { Write("Error: ", exception.GetType().FullName + ": " + exception.Message); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
		public static void Break() { }

		static void Write(string prefix, object message) { Runtime.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString())); }
	}
}
