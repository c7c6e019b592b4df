/*
 * Sends messages to Unity's console.
 */
using UnityEngine;

namespace Assets.Scripts.Global
{
	public static class MyLogger {
		/// <summary>
		/// Discards the message, so only warnings and errors are shown.
		/// </summary>
		public static void Info(object message, Object context = null) {
		}

		public static void Warning(object message, Object context = null) {
			Debug.LogWarning(message, context);
		}

		public static void Error(object message, Object context = null) {
			Debug.LogError(message, context);
		}
	}
}
