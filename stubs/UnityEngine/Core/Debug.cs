// Engine stand-in (not Unity): Debug (console line + the Application.RegisterLogCallback callback), LogType, SendMessageOptions, MissingComponentException.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unity's LogType also has Assert = 1, which this stub leaves out.
	/// </summary>
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class MissingComponentException : SystemException
	{
		public MissingComponentException() { }
		public MissingComponentException(string message) : base(message) { }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, Text(message), ""); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write(LogType.Warning, Text(message), ""); }
		public static void LogError(object message) { Write(LogType.Error, Text(message), Environment.StackTrace); }
		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}
		/// <summary>
		/// Draws nothing in this stub, whereas Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		static bool s_InCallback;

		static void Write(LogType type, string message, string stackTrace)
		{
			string line = (type == LogType.Log ? "" : type + ": ") + message;
			Console.WriteLine(line);
			lock (Host.s_LogLines) Host.s_LogLines.Add(type + ": " + message);
			Application.LogCallback cb = Application.s_LogCallback;
			if (cb == null || s_InCallback) return;
			s_InCallback = true;
			try { cb(message, stackTrace, type); }
			catch (Exception e) { Console.WriteLine("Exception in the log callback: " + e); }
			finally { s_InCallback = false; }
		}
	}
}
