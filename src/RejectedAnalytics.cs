/*
 * Sends a custom Unity Analytics event, skipping it in the Windows and macOS editors and logging
 * an error when the result is not Ok.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public static class RejectedAnalytics
{
	public static void CustomEvent(string eventName, Dictionary<string, object> eventData)
	{
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
			return;

		AnalyticsResult result = Analytics.CustomEvent(eventName, eventData);
		if (result != AnalyticsResult.Ok)
		{
			Debug.LogErrorFormat("Custom event: {0} has error {1}", eventName, result.ToString());
		}
	}
}
