// Stand-in for the game's analytics SDK wrapper (AnalyticsManager): InitAnalytics and SetEvent as the
// scripts call them; events are counted by name and each is written as a log line (nothing is sent).
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsManager
{
	public static AnalyticsManager inst = new AnalyticsManager();

	static AnalyticsManager()
	{
		Engine.OnReset += () => inst = new AnalyticsManager();
	}

	public bool inited;
	public readonly Dictionary<string, int> eventCounts = new Dictionary<string, int>();

	public void InitAnalytics()
	{
		inited = true;
		Debug.Log("Analytics: init");
	}

	public void SetEvent(string eventName)
	{
		SetEvent(eventName, null);
	}

	public void SetEvent(string eventName, string value)
	{
		int n;
		eventCounts.TryGetValue(eventName, out n);
		eventCounts[eventName] = n + 1;
		Debug.Log("Analytics: event " + eventName + (value == null ? "" : " = " + value));
	}
}
