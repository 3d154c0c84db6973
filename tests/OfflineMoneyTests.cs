/*
 * Plays the money features: the offline earnings panel opened on start and on returning focus, the
 * money ball that drops cash in a level, the money check that asks a web server, and the
 * withdrawal panel. Away writes a save that logged out a set time ago, and MinutesAway counts
 * whole minutes from the booted save as the panel does, so amounts can be checked against the
 * table factor. Queue reads the level's private ball list through reflection, PlayUntil steers the
 * car by touch each frame, and MoneyCheck boots with the check on and waits in real time for the
 * server's answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 14 (offline earnings, focus) and 16 (cash balls, money server, withdrawal).</summary>
public class OfflineMoneyTests : Play
{
	/// <summary>
	/// Path prefix of the offline panel's parts under the UI root.
	/// </summary>
	const string Offline = "OfflineRewardPanel/BG/";

	/// <summary>A returning player who logged out that many seconds ago.</summary>
	static PlayerInfo Away(double seconds, int offlineLvl = 0)
	{
		PlayerInfo p = Returning(100);
		// Logout and last login are both set to the same past moment, so the time away is counted
		// from it.
		p.lastLogoutTimeDate = p.lastLoginTimeDate = Ago(seconds);
		p.offlineLvl = offlineLvl;
		return p;
	}

	/// <summary>Whole minutes between the saved logout and login, as the panel counts them.</summary>
	int MinutesAway()
	{
		PlayerInfo s = Save;
		// The cast drops the part minute, so 95 min 10 s away gives TotalMinutes about 95.17 and
		// counts 95.
		return (int)TimeUtils.GetTimeSub(TimeUtils.GetDateTime(s.lastLogoutTimeDate), TimeUtils.GetDateTime(s.lastLoginTimeDate)).TotalMinutes;
	}

	static OfflineRewardPanel Panel { get { return Mgr.uiMgr.Get<OfflineRewardPanel>(); } }

	/// <summary>
	/// Sends OnApplicationFocus to every behaviour, as leaving or coming back to the app does.
	/// </summary>
	static void Focus(bool focus) { Engine.SendAll("OnApplicationFocus", focus); }

	[Fact]
	public void OfflineEarningsOpenOnStartAndCollectPaysMinutesTimesTheOfflineFactor()
	{
		Boot(Away(95 * 60 + 10, offlineLvl: 5));
		int minutes = MinutesAway();
		Assert.Equal(StringUtils.GetNumStr(minutes), TextOf(Offline + "RewardNum/RewardNumTxt"));
		Assert.Equal(Vector3.one, Panel.m_go.transform.localScale);
		// By the end of the boot the panel has fully scaled in and game time is paused.
		Assert.Equal(0f, Time.timeScale);
		Click(Offline + "CollectBtn");
		Assert.False(Enabled(Offline + "CollectBtn"));        // collected once
		Wait(3);
		// Collect pays the floor of minutes times the level 5 offline factor; with a factor of
		// 1.5, 95 minutes would add 142 to the 100 gold.
		Assert.Equal(100 + Mathf.FloorToInt(minutes * 5.GetOffline()), Save.gold);
		Assert.Null(Panel);
		Assert.Equal(1f, Time.timeScale);
		// The start panel's money label shows the new gold.
		Assert.Equal(StringUtils.GetNumStr(Save.gold), TextOf("TapToStartPanel/MoneyBar/BuyMoneyBtn/MoneyLb"));
		NoExceptions();
	}

	[Fact]
	public void OfflineVideoPaysTheRolledMultiple()
	{
		Boot(Away(95 * 60 + 10, offlineLvl: 5));
		int minutes = MinutesAway();
		RollNumCom roll = UI(Offline + "WatchVideoBtn/Reward").GetComponent<RollNumCom>();
		// A video that cannot show (another caller took the loaded ad) leaves the plain collect on offer.
		ADManager.inst.ShowRewardVideoAD("YOUR_REWARDED_AD_UNIT_ID", ok => { });
		Click(Offline + "WatchVideoBtn");
		Assert.True(Enabled(Offline + "CollectBtn"));
		// The ad has to be ready again, within a second of frames, before the second press can
		// show it.
		Until(() => ADManager.inst.IsRewardADReady("YOUR_REWARDED_AD_UNIT_ID"), 1);
		Click(Offline + "WatchVideoBtn");
		Wait(6);
		int paid = Save.gold - 100;
		// The video pays minutes times the rolled multiple, 3, 5 or 10, not the offline factor,
		// and the number the roll stopped on shows that same amount.
		Assert.Contains(paid, new[] { minutes * 3, minutes * 5, minutes * 10 });
		Assert.Equal(StringUtils.GetNumInt(roll.selectedTxt), paid);
		Assert.Null(Panel);
		NoExceptions();
	}

	[Fact]
	public void FocusHidesTheRewardPanelSavesTheLogoutAndChecksAgainOnReturn()
	{
		Boot(Away(95 * 60 + 10));
		OfflineRewardPanel first = Panel;
		string shown = first.m_panel.RewardNumTxt.text;
		// Losing focus hides the panel and writes the logout time as now, within five seconds.
		Focus(false);
		Assert.False(first.m_panel.gameObject.activeSelf);
		Assert.True(Math.Abs((DateTime.Now - TimeUtils.GetDateTime(Save.lastLogoutTimeDate)).TotalSeconds) < 5);
		Focus(true);
		// Coming back shows the same panel with the same amount, not a new one.
		Assert.Same(first, Panel);
		Assert.True(first.m_panel.gameObject.activeSelf);
		Assert.Equal(shown, TextOf(Offline + "RewardNum/RewardNumTxt"));

		// Away again, for two minutes this time: a new panel counts them.
		Focus(false);
		PlayerInfo s = Save;
		// The logout is rewritten to two minutes and ten seconds ago before focus returns, so a
		// new panel is made for that span.
		s.lastLogoutTimeDate = Ago(2 * 60 + 10);
		Mgr.saveMgr.Save(s);
		Focus(true);
		Assert.NotSame(first, Panel);
		Assert.Equal(StringUtils.GetNumStr(MinutesAway()), Panel.m_panel.RewardNumTxt.text);
		NoExceptions();
	}

	[Fact]
	public void OfflineEarningsNeedAMinuteAwayNotTheFirstPlayAndStayWithin1To9999()
	{
		// 50 s away is under a minute and opens no panel; the first play opens none even after
		// eight days.
		Boot(Away(50));
		Assert.Null(Panel);
		PlayerInfo first = Away(8 * 86400);
		first.firstPlay = true;
		Boot(first);
		Assert.Null(Panel);
		Boot(Away(60));
		// Exactly a minute counts 1, and eight days, 11520 minutes, is held at 9999.
		Assert.Equal(StringUtils.GetNumStr(1), TextOf(Offline + "RewardNum/RewardNumTxt"));
		Boot(Away(8 * 86400));
		Assert.Equal(StringUtils.GetNumStr(9999), TextOf(Offline + "RewardNum/RewardNumTxt"));
		NoExceptions();
	}

	/// <summary>The level's queue of balls (private to the run state).</summary>
	static List<BallData> Queue()
	{
		BaseState st = UnityEngine.Object.FindObjectOfType<ChapterCom>().GetCurrentState();
		// The ball list is a private field of NormalChapterRunState, read off the chapter's
		// current state.
		return (List<BallData>)typeof(NormalChapterRunState).GetField("ballDatas", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(st);
	}

	/// <summary>Holds the touch under the cash pickup, else the money ball, else the lowest ball.</summary>
	void PlayUntil(Func<bool> done, float seconds)
	{
		Camera cam = Mgr.uiMgr.GetUICam();
		Until(done, seconds, () =>
		{
			// The target each frame is the first cash pickup, else the first money ball, else the
			// lowest ball by y; with none, the touch goes to screen x 360.
			Transform t = UnityEngine.Object.FindObjectsOfType<MoneyCom>().Select(m => m.transform)
				.Concat(UnityEngine.Object.FindObjectsOfType<MoneyBallCom>().Select(b => b.transform))
				.Concat(UnityEngine.Object.FindObjectsOfType<BallCom>().OrderBy(b => b.transform.position.y).Select(b => b.transform))
				.FirstOrDefault();
			Touch(t == null ? 360 : cam.WorldToScreenPoint(t.position).x);
		});
		// The finger is released and one more frame runs so the hold does not carry over.
		Input.SetMouse(Vector3.zero, false);
		Engine.Step();
	}

	[Fact]
	public void AMoneyBallJoinsALevelAndDiesIntoCashTheCarCollects()
	{
		// The flag must be set before the boot for the money features to run.
		AppStatic.hasMoneyBall = true;
		PlayerInfo p = Returning();
		p.money = 1.5f;
		Boot(p);
		// Booting with the flag on sets lastMoneyTime to 1 and writes lastMoneyTimeDate.
		Assert.Equal(1, Save.lastMoneyTime);
		Assert.False(string.IsNullOrEmpty(Save.lastMoneyTimeDate));
		Assert.Equal(p.money.ToString("0.0"), TextOf("TapToStartPanel/MoneyBar/RealMoney/MoneyNum"));
		// Each level rolls whether its money ball comes; a level without one is left as the game
		// leaves a level, by reloading the start scene.
		Click("TapToStartPanel/TapBtn");
		// At most 10 levels are tried; each one without a money ball is left by reloading the
		// start scene and tapping again.
		for (int i = 0; i < 10 && !Queue().Exists(b => b.BallType == (int)eBallType.Money); i++)
		{
			SceneStatic.ChangeGameScene();
			Wait(1);
			Click("TapToStartPanel/TapBtn");
		}
		// The tutorial's shield keeps the car alive, so the test is about the cash, not dodging.
		CarCom car = UnityEngine.Object.FindObjectOfType<CarCom>();
		// The 999 passed to the buff keeps the car shielded for the whole play.
		car.AddBuff(new InvinceBuff(car, 999));
		PlayUntil(() => Save.money > p.money, 120);
		Assert.Contains("MoneyBall!!!", log);
		// One cash pickup adds 0.1 to the money, and lastMoneyTime goes back to 0.
		Assert.Equal(p.money + 0.1f, Save.money);
		Assert.Equal(0, Save.lastMoneyTime);
		NoExceptions();
	}

	/// <summary>Boots with the money check on; waits (real time) for the web answer when one is due.</summary>
	PlayerInfo MoneyCheck(float money, string lastCheck, Func<PlayerInfo, bool> answered = null)
	{
		AppStatic.hasMoneyBall = true;
		PlayerInfo p = Returning();
		p.money = money;
		p.lastMoneyTimeDate = lastCheck;
		// lastMoneyTime starts at 5 so any value the check writes, or leaving it alone, shows.
		p.lastMoneyTime = 5;
		Boot(p, 0.5f);
		if (answered != null)
			Answered(() => answered(Save), 3000);
		return Save;
	}

	[Fact]
	public void MoneyManagerKeeps12HoursBelowTheMoneyLineAndAsksTheServerAtIt()
	{
		float line = AppStatic.moneyWebLine;
		// Below the money line, a check 11 hours ago is kept (lastMoneyTime 0) and one 13 hours
		// ago is renewed to 1 with the date set to now.
		Assert.Equal(0, MoneyCheck(line - 0.1f, Ago(11 * 3600)).lastMoneyTime);
		PlayerInfo later = MoneyCheck(line - 0.1f, Ago(13 * 3600));
		Assert.Equal(1, later.lastMoneyTime);
		Assert.True(TimeUtils.GetDateTime(later.lastMoneyTimeDate) > DateTime.Now.AddMinutes(-1));

		string old = Ago(13 * 3600);
		Func<PlayerInfo, bool> asked = s => s.lastMoneyTimeDate != old;
		using (MoneyServer server = new MoneyServer(allow: false))
		{
			// At the line, the server is asked: refused gives 0, allowed gives 1, one request
			// each, while a save below the line sends no request.
			Assert.Equal(0, MoneyCheck(line, old, asked).lastMoneyTime);
			Assert.Equal(1, server.Requests);
			server.allow = true;
			Assert.Equal(1, MoneyCheck(line, old, asked).lastMoneyTime);
			Assert.Equal(2, server.Requests);
			MoneyCheck(line - 0.1f, old);
			Assert.Equal(2, server.Requests);
		}
		// No server: the error leaves the record as it was.
		PlayerInfo unanswered = MoneyCheck(line, old, asked);
		Assert.Equal(old, unanswered.lastMoneyTimeDate);
		Assert.Equal(5, unanswered.lastMoneyTime);
		NoExceptions();
	}

	[Fact]
	public void DrawPanelNeedsTenAndMailsTheTypedAddresses()
	{
		PlayerInfo p = Returning();
		// 9.9 is under the 10 needed, so both inputs and the send button are off and the warning
		// shows.
		p.money = 9.9f;
		AppStatic.hasMoneyBall = true;
		Boot(p);
		Click("TapToStartPanel/MoneyBar/RealMoney/ClaimBtn");
		Assert.Equal(Save.money.ToString(), TextOf("DrawPanel/MoneyLb"));
		Assert.False(UI("DrawPanel/Mail/MailInput").GetComponent<InputField>().interactable);
		Assert.False(UI("DrawPanel/PayPal/PayPalInput").GetComponent<InputField>().interactable);
		Assert.False(Enabled("DrawPanel/PayPalBtn"));
		Assert.True(UI("DrawPanel/WarnningLb").gameObject.activeSelf);
		Click("DrawPanel/CloseBtn");
		Assert.Null(Mgr.uiMgr.Get<DrawPanel>());

		PlayerInfo s = Save;
		// At exactly 10 the warning is gone and the inputs can be used.
		s.money = 10;
		Mgr.saveMgr.Save(s);
		Click("TapToStartPanel/MoneyBar/RealMoney/ClaimBtn");
		Assert.False(UI("DrawPanel/WarnningLb").gameObject.activeSelf);
		UI("DrawPanel/Mail/MailInput").GetComponent<InputField>().text = "ann@example.org";
		UI("DrawPanel/PayPal/PayPalInput").GetComponent<InputField>().text = "ann paypal";
		Click("DrawPanel/PayPalBtn");
		// The send opens a mailto link whose unescaped text carries the typed address, the payment
		// name and the save's advertising id.
		string mail = Uri.UnescapeDataString(Application.lastOpenedURL);
		Assert.StartsWith("mailto:", mail);
		Assert.Contains("mail:ann@example.org paypal:ann paypal adId:" + Save.addvertingId, mail);
		NoExceptions();
	}
}
