// Stand-in for UnityEngine.Debug (the Unity engine can't be had here): messages go to standard output with their
// level ("[Log] ...", "[Warning] ...", "[Error] ...", "[Exception] ...") and the last ones stay in Debug.Messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public struct Entry
		{
			public LogType type;
			public string message;
			public override string ToString() { return "[" + type + "] " + message; }
		}

		// the last messages (at most MaxKept), oldest first
		public static readonly List<Entry> Messages = new List<Entry>();
		public static int MaxKept = 1000;
		// set false to keep messages off the console (they are still kept)
		public static bool ToConsole = true;
		// called for each message (for example by a test that wants to see errors as they come)

		static void Write(LogType type, object message, Object context)
		{
			string text = message == null ? "Null" : message.ToString();
			Entry e = new Entry { type = type, message = text };
			lock (Messages)
			{
				Messages.Add(e);
				if (Messages.Count > MaxKept) Messages.RemoveRange(0, Messages.Count - MaxKept);
			}
			if (ToConsole)
			{
				Console.Out.WriteLine(e.ToString());
			}
		}

		public static void Log(object message) { Write(LogType.Log, message, null); }
		public static void Log(object message, Object context) { Write(LogType.Log, message, context); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }
		public static void LogError(object message) { Write(LogType.Error, message, null); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message, context); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception, null); }
		public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception, context); }

		// nothing is drawn
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }

		internal static void Reset() { lock (Messages) Messages.Clear(); }
	}
}
