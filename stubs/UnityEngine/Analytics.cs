// Stand-in for the engine's analytics service: records each custom event and prints it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Dictionary<string, object> data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
			Events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
			System.Console.WriteLine("[analytics] " + customEventName + " {" + string.Join(", ", data.Select(p => p.Key + ": " + p.Value)) + "}");
			// Always Ok; nothing is sent, unlike the engine, which can report failures.
			return AnalyticsResult.Ok;
		}
	}
}
