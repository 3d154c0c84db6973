// Stand-in for the Bugly crash-report SDK's BuglyAgent: the three calls the game makes; each writes a
// log line (nothing is reported anywhere).
using UnityEngine;

public static class BuglyAgent
{
	public static void ConfigDebugMode(bool enable)
	{
		Debug.Log("Bugly: debug mode " + (enable ? "on" : "off"));
	}

	public static void InitWithAppId(string id)
	{
		Debug.Log("Bugly: init with app id " + id);
	}

	public static void EnableExceptionHandler()
	{
		Debug.Log("Bugly: exception handler enabled");
	}
}
