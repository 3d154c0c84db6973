// Stand-in for the Bugly crash-report SDK's BuglyAgent: the three calls the game makes; each keeps
// its setting and writes a log line (nothing is reported anywhere).
using UnityEngine;

public static class BuglyAgent
{
	public static bool debugMode;
	public static string appId;
	public static bool exceptionHandlerEnabled;

	public static void ConfigDebugMode(bool enable)
	{
		debugMode = enable;
		Debug.Log("Bugly: debug mode " + (enable ? "on" : "off"));
	}

	public static void InitWithAppId(string id)
	{
		appId = id;
		Debug.Log("Bugly: init with app id " + id);
	}

	public static void EnableExceptionHandler()
	{
		exceptionHandlerEnabled = true;
		Debug.Log("Bugly: exception handler enabled");
	}
}
