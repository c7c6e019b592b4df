// Stand-in of the Game Analytics SDK: design events are printed and kept in Design.Sent instead of being sent.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GA
{
	public static class SettingsGA
	{
		internal static string CustomArea;

		public static void SetCustomArea(string customArea)
		{
			CustomArea = customArea;
			Engine.Print("GA Area " + customArea);
		}
	}
}

namespace GA.API
{
	public class DesignEvent
	{
		public string EventName;
		public float? Value;
		public Vector3? Position;
		public string Area;
	}

	public static class Design
	{
		public static readonly List<DesignEvent> Sent = new List<DesignEvent>();

		static Design() { Engine.Resetting += Sent.Clear; }

		public static void NewEvent(string eventName) { Send(eventName, null, null); }
		public static void NewEvent(string eventName, float eventValue) { Send(eventName, eventValue, null); }
		public static void NewEvent(string eventName, Vector3 trackPosition) { Send(eventName, null, trackPosition); }
		public static void NewEvent(string eventName, float eventValue, Vector3 trackPosition) { Send(eventName, eventValue, trackPosition); }

		/// <summary>
		/// Stores the event in Sent and prints it, tagged with the area from SetCustomArea; the
		/// Game Analytics SDK instead queues events and sends them to its servers.
		/// </summary>
		private static void Send(string eventName, float? value, Vector3? position)
		{
			Sent.Add(new DesignEvent { EventName = eventName, Value = value, Position = position, Area = SettingsGA.CustomArea });
			var line = "GA Design " + eventName;
			if (value.HasValue)
				line += " " + value.Value.ToString(CultureInfo.InvariantCulture);
			if (position.HasValue)
				line += string.Format(CultureInfo.InvariantCulture, " ({0}, {1}, {2})", position.Value.x, position.Value.y, position.Value.z);
			Engine.Print(line);
		}
	}
}
