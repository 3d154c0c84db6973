/*
 * Tests for UI widgets, string/time/random helpers, singletons, delayed callbacks, JSON and
 * Xcode-project dictionaries, the console variable list, the growth calculator and the tutorial
 * sample classes. Each test builds objects directly, advances the engine frame by frame with
 * Engine.Step or by seconds with Wait, and checks the results. Tests that run frames end with
 * NoExceptions. Some checks go through the log that the Play base class collects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LunarConsolePlugin;
using UnityEditor.XCodeEditor;
using UnityEngine;
using UnityEngine.UI;
using XUPorterJSON;
using Tutorial;
using Xunit;

/// <summary>Jobs 24 and 25: the widgets and the utilities.</summary>
public class UtilityTests : Play
{
	/// <summary>
	/// Builds a named object, parents it with worldPositionStays false so its local values stay as
	/// set, and sizes its RectTransform; w and h default to 100.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float w = 100, float h = 100)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		g.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
		return g;
	}

	[Fact]
	public void ProgressBarAndNumberRollersSettleOnTheirTargets()
	{
		var bar = Make("Bar").AddComponent<UGUIProgressBarCom>();
		bar.fg = Make("Fg", bar.transform, 200, 20).AddComponent<Image>();
		bar.smooth = 0.1f;
		Engine.Step();
		// With progress still 0 the foreground keeps its 20 height but has zero width, and it sits
		// at x -100, half of its original 200 width.
		Assert.Equal(new Vector2(0, 20), bar.fg.rectTransform.sizeDelta);
		Assert.Equal(-100f, bar.fg.rectTransform.localPosition.x);
		bar.SetProgress(0.5f);
		Engine.Step();
		// With smooth 0.1 one frame moves the width a tenth of the way from 0 to the target 0.5 ×
		// 200 = 100, so it reads 10.
		Assert.Equal(Mathf.Lerp(0, 100, 0.1f), bar.fg.rectTransform.rect.width, 3);
		Wait(2);
		Assert.Equal(100f, bar.fg.rectTransform.rect.width);
		// With smooth 0 the width is applied inside SetProgress with no frame stepped: 0.25 × 200
		// = 50.
		bar.smooth = 0;
		bar.SetProgress(0.25f);
		Assert.Equal(50f, bar.fg.rectTransform.rect.width);

		// The roller speeds up, takes the pick (by weight) once at full speed and slows to a stop.
		var holder = Make("Reward");
		holder.SetActive(false);
		var item = Make("Item", holder.transform, 100, 50);
		Make("TextNum", item.transform).AddComponent<Text>();
		item.SetActive(false);
		var roll = holder.AddComponent<RollNumCom>();
		roll.prefab = item;
		holder.SetActive(true);
		// Only x5 has a positive weight, so it is the only option the roller can pick.
		roll.SetRandOptions(new Dictionary<string, float> { { "x3", 0 }, { "x5", 1 }, { "x10", 0 } });
		var picked = new List<string>();
		roll.Select(picked.Add);
		Assert.Equal(eRollNumState.Start, roll.currentState);
		// Steps at most 600 frames, stopping early once the roller reaches WaitToStop.
		for (int i = 0; i < 600 && roll.currentState != eRollNumState.WaitToStop; i++) Engine.Step();
		Assert.Equal(RollNumCom.MAX_ROLL_SPEED, roll.currentSpeed);
		// A second Select while waiting to stop must not add a second pick, since picked ends up
		// holding one entry.
		roll.Select(picked.Add);
		Wait(5);
		Assert.Equal(eRollNumState.Stop, roll.currentState);
		Assert.Equal(new[] { "x5" }, picked);
		Assert.Equal(0f, roll.currentSpeed);
		// The 50-unit bound is the item height, so the stopped x5 row has to sit within one row of
		// the holder's centre.
		Assert.Contains(roll.textObjs, o => o.transform.Find("TextNum").GetComponent<Text>().text == "x5" && Mathf.Abs(o.transform.localPosition.y) < 50);

		var jump = Make("Jump").AddComponent<JumpNumCom>();
		jump.gameObject.AddComponent<Text>();
		jump.SetRandOptions(new Dictionary<string, float> { { "1", 0 }, { "2", 3 }, { "3", 0 } });
		var shown = new HashSet<string>();
		// All three options, including the zero-weight ones, are expected to show while the number
		// is still jumping.
		for (int i = 0; i < 120; i++) { Engine.Step(); shown.Add(jump.numTxt.text); }
		Assert.Equal(new[] { "1", "2", "3" }, shown.OrderBy(s => s));
		picked.Clear();
		jump.Select(picked.Add);
		Wait(0.2f);
		Assert.True(jump.stoped);
		Assert.Equal(new[] { "2" }, picked);
		Assert.Equal("2", jump.numTxt.text);
		NoExceptions();
	}

	[Fact]
	public void LayoutDepthTriggerAndAutoHideWidgetsAct()
	{
		var scale = Make("Canvas").AddComponent<UGUICanvasScaleCom>();
		scale.pixWidth = 360;
		scale.pixHeight = 960;
		var ui = Make("Panel").AddComponent<UIDepthCom>();
		ui.order = 7;
		var world = Make("World").AddComponent<UIDepthCom>();
		world.isUI = false;
		world.order = 3;
		var line = Make("Line", world.transform).AddComponent<LineRenderer>();
		Engine.Step();
		// The scaler sets the scale to the screen-to-design ratio on each axis, for example
		// Screen.width / 360.
		Assert.Equal(new Vector3(Screen.width / 360f, Screen.height / 960f, 1), scale.transform.localScale);
		Canvas canvas = ui.GetComponent<Canvas>();
		// A UI-mode depth component gives its object a Canvas with overrideSorting and its order,
		// plus a GraphicRaycaster.
		Assert.True(canvas.overrideSorting && canvas.sortingOrder == 7 && ui.GetComponent<GraphicRaycaster>() != null);
		// With isUI false the order goes to renderers under the object instead, here the child
		// LineRenderer.
		Assert.Equal(3, line.sortingOrder);

		var zone = new GameObject("Zone");
		zone.AddComponent<BoxCollider2D>().isTrigger = true;
		var trigger = zone.AddComponent<Collider2DEnterTriggerCom>();
		var hits = new List<string>();
		trigger.onTriggerEnterCb = c => hits.Add("in " + c.name);
		trigger.onTriggerExitCb = c => hits.Add("out " + c.name);
		// The rock has a Rigidbody2D and starts 3 units above the trigger zone; the hits are only
		// checked after the later waits, so it has time to pass through.
		var rock = new GameObject("Rock");
		rock.transform.position = new Vector3(0, 3, 0);
		rock.AddComponent<Rigidbody2D>();
		rock.AddComponent<CircleCollider2D>().radius = 0.2f;

		var popup = new GameObject("Popup").AddComponent<AutoUnActiveCom>();
		popup.destroySec = 0.5f;
		Wait(0.4f);
		// After 0.4 s the popup is still shown; after a further 0.2 s, past the 0.5 s limit, it is
		// hidden.
		Assert.True(popup.gameObject.activeSelf);
		Wait(0.2f);
		Assert.False(popup.gameObject.activeSelf);
		// Showing it again restarts the countdown, so it is still active 0.4 s later.
		popup.gameObject.SetActive(true);
		Wait(0.4f);
		Assert.True(popup.gameObject.activeSelf);
		// With timeScale 0 the countdown does not advance, so it stays active through 0.5 s of
		// real waiting.
		Time.timeScale = 0;
		Wait(0.5f);
		Assert.True(popup.gameObject.activeSelf);
		Time.timeScale = 1;
		Wait(1f);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal(new[] { "in Rock", "out Rock" }, hits);
		NoExceptions();
	}

	[Fact]
	public void StringsAndTimesFormatByTheirRules()
	{
		// Below 1001 the number is printed as is; larger values get two decimals and a K, M or B
		// suffix, for example 1500 gives 1.50K.
		Assert.Equal(new[] { "999", "1000", "1.50K", "2.50M", "3.00B" }, new[] { 999f, 1000f, 1500f, 2500000f, 3e9f }.Select(StringUtils.GetNumStr));
		Assert.Equal(new[] { 12, 1500, 2000000, 1000000000 }, new[] { "12", "1.5K", "2M", "1B" }.Select(StringUtils.GetNumInt));
		// The empty string counts as a number.
		Assert.Equal(new[] { true, true, false }, new[] { "123", "", "12a" }.Select(StringUtils.IsNumber));
		// Eleven or eight digits pass; ten digits or a leading + fail.
		Assert.Equal(new[] { true, true, false, false }, new[] { "13812345678", "12345678", "1381234567", "+13812345678" }.Select(StringUtils.IsPhoneNumber));
		// Surrounding spaces are accepted, while a domain with no dot or an overly long last part
		// is rejected.
		Assert.Equal(new[] { true, true, false, false }, new[] { "a.b@mail.com", " x_1@a.b.org ", "a@b", "a@b.toolong" }.Select(StringUtils.IsEmail));

		// 90061 s = 86400 + 3600 + 60 + 1, so each unit shows 01; zero units are left out, as the
		// 5 s case shows.
		Assert.Equal("01天01小时01分01秒", TimeUtils.GetTimeStrChinese(90061));
		Assert.Equal("05秒", TimeUtils.GetTimeStrChinese(5));
		// 3723.5 s = 1 h, 2 min and 3.5 s.
		Assert.Equal("01:02:03.50", TimeUtils.GetTimeStrExact(3723.5f));
		var now = TimeUtils.GetDateTime(TimeUtils.GetDateTimeStr());
		Assert.True((TimeUtils.GetDateTime() - now).TotalSeconds < 2);
		Assert.Equal(TimeSpan.FromMinutes(90), TimeUtils.GetTimeSub(now, now.AddMinutes(90)));
		// GetTimeSub gives the same span whichever argument is later.
		Assert.Equal(TimeSpan.FromMinutes(90), TimeUtils.GetTimeSub(now.AddMinutes(90), now));

		// fixedDeltaTime follows the scale from a 0.02 base: 0.5 × 0.02 = 0.01.
		TimeUtils.SetTimeScale(0.5f);
		Assert.Equal(0.01f, Time.fixedDeltaTime);
		TimeUtils.PauseGame();
		// Pausing twice needs only one ResumeGame to resume, and resuming restores scale 1 and
		// 0.02 rather than the earlier 0.5.
		TimeUtils.PauseGame();
		Assert.True(AppStatic.isPausedGame && Time.timeScale == 0 && Time.fixedDeltaTime == 0);
		TimeUtils.ResumeGame();
		Assert.False(AppStatic.isPausedGame);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
	}

	/// <summary>
	/// Counter has a private constructor, as Singleton needs; Open's public one makes Instance
	/// throw with the message checked below.
	/// </summary>
	class Counter : Singleton<Counter> { Counter() { } public int n; }
	class Open : Singleton<Open> { public Open() { } }

	[Fact]
	public void SingletonsAreMadeOnceAndReplacedWhenGone()
	{
		Counter.Instance().n++;
		Assert.Same(Counter.Instance(), Counter.Instance());
		Assert.Equal("Non-public ctor() not found!", Assert.Throws<Exception>(() => Open.Instance()).Message);

		MonoTest made = MonoTest.Instance();
		Assert.Same(made, MonoTest.Instance());
		Assert.Equal("MonoTest", made.name);
		Engine.Step();
		Assert.Contains("100", log);
		// After the instance's object is destroyed, a MonoTest placed on a new object becomes the
		// instance.
		UnityEngine.Object.Destroy(made.gameObject);
		Engine.Step();
		var placed = new GameObject("Placed").AddComponent<MonoTest>();
		Assert.Same(placed, MonoTest.Instance());
		NoExceptions();
	}

	[Fact]
	public void AnUnscaledCallbackThatTakesOthersWithItLeavesTheRestRunning()
	{
		int fired = 0, later = 0;
		Action a = () => fired++;
		// The zero-delay registration of a is the only one due within one second; the test expects
		// exactly one call of a and that the 0.5 s callback registered earlier still runs.
		SupportBehavior.inst.AddCbAfter(0.5f, () => later++, true);
		SupportBehavior.inst.AddCbAfter(5, a, true);
		SupportBehavior.inst.AddCbAfter(5, a, true);
		SupportBehavior.inst.AddCbAfter(0, a, true);
		Wait(1);
		Assert.Equal(1, fired);
		Assert.Equal(1, later);
		NoExceptions();
	}

	[Fact]
	public void WeightedPicksFollowTheWeights()
	{
		var w = new Dictionary<object, float> { { "a", 1 }, { "b", 3 }, { "none", 0 }, { "neg", -2 } };
		var counts = new Dictionary<object, int> { { "a", 0 }, { "b", 0 } };
		// counts holds only a and b, so picking the zero- or negative-weight key would throw;
		// weights 1 and 3 should give a b:a ratio near 3.
		for (int i = 0; i < 4000; i++) counts[RandomUtils.GetRand(w)]++;
		Assert.InRange(counts["b"] / (float)counts["a"], 2.6f, 3.4f);
		Assert.Null(RandomUtils.GetRand(new Dictionary<object, float>()));
		Assert.Null(RandomUtils.GetRand(new Dictionary<object, float> { { "z", 0 } }));
	}

	[Fact]
	public void JsonAndXcodeProjectHelpersKeepTheirShapes()
	{
		var table = new Hashtable { { "name", "car" }, { "ids", new ArrayList { 1, 2 } } };
		Hashtable back = table.toJson().hashtableFromJson();
		Assert.Equal("car", back["name"]);
		Assert.Equal(2, ((ArrayList)back["ids"]).Count);
		Assert.Equal("v", new Dictionary<string, string> { { "k", "v" } }.toJson().hashtableFromJson()["k"]);
		Assert.Equal(3, "[1,2,3]".arrayListFromJson().Count);
		// Parsing a JSON array as a hashtable, or an object as an array list, yields null.
		Assert.Null("[1]".hashtableFromJson());
		Assert.Null("{}".arrayListFromJson());

		var project = new PBXDictionary
		{
			{ "F1", new PBXDictionary { { "isa", "PBXFrameworksBuildPhase" } } },
			{ "S1", new PBXDictionary { { "isa", "PBXSourcesBuildPhase" } } },
			{ "F2", new PBXDictionary { { "isa", "PBXFrameworksBuildPhase" } } },
		};
		// The typed dictionary keeps only entries whose isa matches the type, in source order, and
		// wraps the same inner dictionary as data.
		var frameworks = new PBXDictionary<PBXFrameworksBuildPhase>(project);
		Assert.Equal(new[] { "F1", "F2" }, frameworks.Keys);
		Assert.Same(project["F2"], frameworks["F2"].data);
		var sorted = new PBXSortedDictionary { { "R", new PBXDictionary { { "isa", "PBXResourcesBuildPhase" } } }, { "X", new PBXDictionary { { "isa", "PBXShellScriptBuildPhase" } } } };
		Assert.Equal("R", new PBXDictionary<PBXResourcesBuildPhase>(sorted).Single().Key);
		// A copy-files phase is built with the given action mask, subfolder spec 10 and the name
		// Embed Frameworks.
		var copy = new PBXCopyFilesBuildPhase(2147483647);
		Assert.Equal(new object[] { "PBXCopyFilesBuildPhase", 2147483647, 10, "Embed Frameworks" },
			new[] { "isa", "buildActionMask", "dstSubfolderSpec", "name" }.Select(k => copy.data[k]));
		frameworks.Add(new PBXFrameworksBuildPhase("F3", new PBXDictionary()));
		Assert.Throws<ArgumentException>(() => frameworks.Add(new PBXFrameworksBuildPhase("F3", new PBXDictionary())));
		var merged = new PBXDictionary { { "a", 1 } };
		merged.Append(frameworks);
		// ToString lists each entry as <key, value> followed by ", ", including after the last
		// one.
		Assert.Equal("{<a, 1>, <F1, " + frameworks["F1"] + ">, <F2, " + frameworks["F2"] + ">, <F3, " + frameworks["F3"] + ">, }", merged.ToString());
		Assert.Throws<ArgumentException>(() => merged.Append(new PBXDictionary { { "a", 2 } }));
		// A PBXDictionary converts to true when it has entries and to false when empty.
		Assert.True(merged);
		Assert.False(new PBXDictionary());
	}

	[Fact]
	public void CVarListFindsByIdAndName()
	{
		var list = new CVarList();
		CVar a = new CVar("speed"), b = new CVar("god"), c = new CVar("speed");
		list.Add(a);
		list.Add(b);
		list.Add(c);
		Assert.Equal(new[] { a, b, c }, list);
		Assert.Same(c, list.Find(c.Id));
		// Find by name is case-sensitive and returns the earliest entry with that name; after a is
		// removed it returns c.
		Assert.Same(a, list.Find("speed"));
		Assert.Null(list.Find("Speed"));
		Assert.True(list.Remove(a.Id));
		Assert.False(list.Remove(a.Id));
		Assert.Same(c, list.Find("speed"));
		Assert.Null(list.Find(a.Id));
		Assert.Equal(2, list.Count);
		list.Clear();
		Assert.Empty(list);
	}

	[Fact]
	public void TheGrowthCalculatorComputesLevel100AndDrawsTwoLines()
	{
		var start = new GameObject("Start");
		start.transform.position = new Vector3(1, 2, 0);
		var calc = new GameObject("Calc").AddComponent<TestCount>();
		calc.startPoint = start;
		calc.width = 10;
		calc.height = 6;
		calc.ballField = new GameObject("Ball").AddComponent<InputField>();
		calc.goldField = new GameObject("Gold").AddComponent<InputField>();
		calc.ballColorTxt = new GameObject("BallColor").AddComponent<Text>();
		calc.goldColorTxt = new GameObject("GoldColor").AddComponent<Text>();
		calc.gold100LvlTxt = new GameObject("Gold100").AddComponent<Text>();
		calc.ball100LvlTxt = new GameObject("Ball100").AddComponent<Text>();
		calc.startBtn = new GameObject("Btn").AddComponent<Button>();
		calc.ballField.text = "1.05";
		calc.goldField.text = "1.1";
		calc.ballColorTxt.color = Color.red;
		calc.goldColorTxt.color = Color.black;
		Engine.Step();
		calc.startBtn.onClick.Invoke();

		// The expected texts are recomputed here: level-100 values are 1.1^100 and 1.05^100, and
		// the ball total sums 1.05^i over levels 0..99, shown in minutes at 60 per minute.
		float gold100 = Mathf.Pow(1.1f, 100), ball100 = Mathf.Pow(1.05f, 100), balls = 0;
		for (int i = 0; i < 100; i++) balls += Mathf.Pow(1.05f, i);
		Assert.Equal(gold100.ToString(), calc.gold100LvlTxt.text);
		Assert.Equal("升这一级要打" + ball100 + "个球，一共需要" + balls / 60 + "分钟", calc.ball100LvlTxt.text);
		LineRenderer[] lines = start.GetComponentsInChildren<LineRenderer>();
		Assert.Equal(new[] { Color.red, Color.black }, lines.Select(l => l.startColor));
		// The line vertices are read from LineRenderer's non-public points field through
		// reflection.
		FieldInfo points = typeof(LineRenderer).GetField("points", BindingFlags.NonPublic | BindingFlags.Instance);
		// Both curves share the larger level-100 value as their top; level 99 of the gold curve sits at height/1.1.
		Vector3 last = ((Vector3[])points.GetValue(lines[1]))[99];
		Assert.Equal(100, lines[1].positionCount);
		// Point 99 of 100 lies at start x 1 plus 99/100 of width 10.
		Assert.Equal(1 + 9.9f, last.x, 3);
		Assert.Equal(2 + 6 / 1.1f, last.y, 3);
		// The ball curve is scaled against the gold curve's level-100 value, the larger of the
		// two.
		Assert.Equal(2 + 6 * Mathf.Pow(1.05f, 99) / gold100, ((Vector3[])points.GetValue(lines[0]))[99].y, 3);
		NoExceptions();
	}

	[Fact]
	public void TheTutorialSampleClassesReportTheirMembers()
	{
		var d = new Tutorial.DrivenClass { DMF = 5, BMF = 7 };
		Assert.Equal(5, d.GetSomeData());
		Assert.Equal(7, d.GetSomeBaseData());
		d.GenericMethodOfString();
		d.BMFunc();
		Tutorial.BaseClass.BSFunc();
		// Each sample call writes one log line, in the order the calls were made.
		Assert.Equal(new[] { "GetSomeData ret = 5", "GetSomeBaseData ret = 7", "GenericMethod<System.String>", "Driven Member Func, BMF = 7", "Driven Static Func, BSF = 1" }, log);
	}
}
