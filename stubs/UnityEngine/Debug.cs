// Stand-in of Unity's Debug: log lines printed through Engine.Print.
namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		public static void Log(object message) { Engine.Print(Text(message)); }
		/// <summary>
		/// The context is ignored here; Unity ties it to the log entry.
		/// </summary>
		public static void LogWarning(object message, Object context) { Engine.Print("Warning: " + Text(message)); }
		public static void LogError(object message, Object context) { Engine.Print("Error: " + Text(message)); }
	}
}
