// Stand-in for the game's analytics SDK wrapper (AnalyticsManager): InitAnalytics and SetEvent as the
// scripts call them; each is written as a log line (nothing is sent).
using UnityEngine;

public class AnalyticsManager
{
	public static readonly AnalyticsManager inst = new AnalyticsManager();

	public void InitAnalytics()
	{
		Debug.Log("Analytics: init");
	}

	public void SetEvent(string eventName)
	{
		SetEvent(eventName, null);
	}

	public void SetEvent(string eventName, string value)
	{
		Debug.Log("Analytics: event " + eventName + (value == null ? "" : " = " + value));
	}
}
