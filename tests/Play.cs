using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the host does: a fresh save folder, the engine booted on S0_InitScene,
/// frames run, buttons pressed by path under the UI root. Collects every logged exception.
/// </summary>
public abstract class Play : IDisposable
{
	protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	protected readonly List<string> log = new List<string>();

	protected Play()
	{
		Directory.CreateDirectory(saveDir);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveDir);
		Engine.OnLog += Log;
		// The game's statics outlive a reset as they outlive a scene load; a new launch starts clean.
		SignUpPanel.canSignUp = true;
		ClearListeners();
		Static(typeof(SupportBehavior), "appDestroyed", false);
		Static(typeof(ChapterWaitState), "evaluteTime", 0);
		Static(typeof(ChapterEndState), "adTime", 0);
		AppStatic.hasMoneyBall = AppStatic.isPausedGame = false;
		AppStatic.bulletTimeScale = AppStatic.carTimeScale = AppStatic.ballTimeScale = AppStatic.skillTimeScale = 1;
	}

	/// <summary>Listeners of destroyed panels from an earlier launch would hear this one's events.</summary>
	static void ClearListeners()
	{
		((IDictionary)typeof(EvtDispatcher).GetField("listeners", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	protected static void Static(Type type, string name, object value)
	{
		type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).SetValue(null, value);
	}

	void Log(string line) { log.Add(line); }

	public void Dispose()
	{
		Engine.OnLog -= Log;
		Engine.Reset();
	}

	/// <summary>Boots a launch, with a save written beforehand when one is given.</summary>
	protected void Boot(PlayerInfo save = null, float seconds = 3)
	{
		if (save != null)
			File.WriteAllText(Path.Combine(saveDir, "PlayerInfo.json"), LitJson.JsonMapper.ToJson(save));
		AppStatic.isFocusedGame = false;
		Engine.Boot("S0_InitScene");
		Wait(seconds);
	}

	/// <summary>Another launch within the same test.</summary>
	protected void Relaunch(PlayerInfo save)
	{
		Engine.Reset();
		ClearListeners();
		Boot(save);
	}

	/// <summary>A save past the first play and the day's sign-in, so the start screen shows.</summary>
	protected static PlayerInfo Returning(int gold = 0)
	{
		PlayerInfo p = PlayerInfo.GetDefault();
		p.firstPlay = false;
		p.gold = gold;
		p.lastSignupDate = TimeUtils.GetDateTimeStr();
		p.signupDays = 1;
		return p;
	}

	protected void Wait(float seconds) { Engine.Run(seconds); }

	protected PlayerInfo Save { get { return Mgr.saveMgr.Load<PlayerInfo>(); } }

	protected Transform UI(string path)
	{
		Transform t = GameObject.Find("UIRoot").transform.Find(path);
		Assert.True(t != null, "no UI at " + path);
		return t;
	}

	protected string TextOf(string path) { return UI(path).GetComponent<Text>().text; }

	protected void Click(string path)
	{
		Button b = UI(path).GetComponent<Button>();
		Assert.True(b.gameObject.activeInHierarchy && b.interactable, path + " cannot be pressed");
		b.onClick.Invoke();
		Engine.Step();
	}

	protected void NoExceptions()
	{
		Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
	}
}
