using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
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
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// The game's statics outlive a reset as they outlive a scene load; a new launch starts clean.
		SignUpPanel.canSignUp = true;
		ClearListeners();
		Static(typeof(SupportBehavior), "appDestroyed", false);
		Static(typeof(ChapterWaitState), "evaluteTime", 0);
		Static(typeof(ChapterEndState), "adTime", 0);
		AppStatic.hasMoneyBall = AppStatic.isPausedGame = false;
		AppStatic.hasAd = true;
		AppStatic.bulletTimeScale = AppStatic.carTimeScale = AppStatic.ballTimeScale = AppStatic.skillTimeScale = 1;
		// The engine seeds Random from the clock at every start; the tests repeat their runs.
		UnityEngine.Random.InitState(0);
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

	/// <summary>Boots a launch (again, within a test, as a new one), with a save written beforehand when one is given.</summary>
	protected void Boot(PlayerInfo save = null, float seconds = 3)
	{
		if (save != null)
			File.WriteAllText(Path.Combine(saveDir, "PlayerInfo.json"), LitJson.JsonMapper.ToJson(save));
		AppStatic.isFocusedGame = false;
		ClearListeners();
		Engine.Boot("S0_InitScene");
		UnityEngine.Random.InitState(0);
		Wait(seconds);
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

	/// <summary>The time that many seconds ago, as the save writes dates.</summary>
	protected static string Ago(double seconds) { return DateTime.Now.AddSeconds(-seconds).ToString("yyyy-MM-dd HH:mm:ss"); }

	protected void Wait(float seconds) { Engine.Run(seconds); }

	/// <summary>Runs frames (each one step, or the given action) until done, at most maxSec.</summary>
	protected static void Until(Func<bool> done, float maxSec, Action frame = null)
	{
		for (int f = 0; f < maxSec * 60 && !done(); f++) (frame ?? Engine.Step)();
		Assert.True(done(), "not reached in " + maxSec + " s");
	}

	/// <summary>Runs frames until done holds or ms of real time pass (web requests finish in real time); says whether it holds.</summary>
	protected static bool Answered(Func<bool> done, int ms)
	{
		for (var end = DateTime.Now.AddMilliseconds(ms); !done() && DateTime.Now < end; Thread.Sleep(2))
			Engine.Step();
		return done();
	}

	/// <summary>One frame with the finger held at screen x (and y).</summary>
	protected static void Touch(float x, float y = 300)
	{
		Input.SetMouse(new Vector3(x, y, 0), true);
		Engine.Step();
	}

	/// <summary>A drag as the host's: press, the given frames of moves, release.</summary>
	protected static void Drag(float x1, float y1, float x2, float y2, int frames)
	{
		for (int i = 0; i <= frames; i++) Touch(x1 + (x2 - x1) * i / frames, y1 + (y2 - y1) * i / frames);
		Input.SetMouse(new Vector3(x2, y2, 0), false);
		Engine.Step();
	}

	protected PlayerInfo Save { get { return Mgr.saveMgr.Load<PlayerInfo>(); } }

	protected Transform UI(string path)
	{
		Transform t = GameObject.Find("UIRoot").transform.Find(path);
		Assert.True(t != null, "no UI at " + path);
		return t;
	}

	protected string TextOf(string path) { return UI(path).GetComponent<Text>().text; }

	protected bool Shown(string path) { return UI(path).gameObject.activeInHierarchy; }

	protected bool Enabled(string path) { return UI(path).GetComponent<Button>().interactable; }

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
