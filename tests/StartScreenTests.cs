/*
 * Boots the start scene with prepared saves and checks its panels through clicks, drags, debug
 * actions and the saved player. Each test builds a PlayerInfo (SignedYesterday for the sign-in
 * panel), boots it, acts on UI paths built from the path prefixes, and compares Save, the log and
 * label texts. Expected prices and values are computed with extension methods such as
 * GetLevelGold, GetCarGold and GetReward. AdTab reads which tab the panel drew for the video
 * upgrade, so tests pick tabs around it. SetWaits presets the static wait counter that the
 * rating-prompt tests depend on.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CFramework;
using LunarConsolePlugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The start screen's jobs: daily sign-in, the upgrade tabs, the free upgrade and the coins by
/// video, the sound and vibration toggles, the car shop, the rating prompt and the debug actions.
/// </summary>
public class StartScreenTests : Play
{
	/// <summary>
	/// UI path prefixes; Day is followed by the day number, and Info is nested under Bar.
	/// </summary>
	const string Day = "SignUpPanel/Bg/Viewport/Content/Day", Bar = "TapToStartPanel/LevelUpBar/", Info = Bar + "BuyInfos/";
	const string Top = "TapToStartPanel/TopBar/", Gold = "TapToStartPanel/MoneyBar/BuyMoneyBtn/MoneyLb", Shop = "CarShopPanel/";
	// In eAttribute order: Damage, Speed, Reward, Offline.
	static readonly string[] Tabs = { "DamLevelUpBtn", "SpdLevelUpBtn", "CoinLevelUpBtn", "OffLineLevelUpBtn" };

	/// <summary>
	/// A player whose last sign-in was 86400 s (one day) ago, with the given number of days already
	/// claimed.
	/// </summary>
	static PlayerInfo SignedYesterday(int days, int gold = 0)
	{
		PlayerInfo p = Returning(gold);
		p.signupDays = days;
		p.lastSignupDate = Ago(86400);
		return p;
	}

	/// <summary>The tab this session may upgrade by video (drawn by the panel at random).</summary>
	int AdTab() { return (int)typeof(TapToStartPanel).GetField("selectNum", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Mgr.uiMgr.Get<TapToStartPanel>()); }

	/// <summary>ChapterWaitState counts the waits of the session in a static.</summary>
	static void SetWaits(int n) { Static(typeof(ChapterWaitState), "evaluteTime", n); }

	[Fact]
	public void ClaimingTodaysDayAddsItsNumToGoldCountsTheDayAndReloads()
	{
		// With day 1 claimed yesterday, only day 2 of the seven is clickable.
		Boot(SignedYesterday(1, 50));
		for (int d = 1; d <= 7; d++)
			Assert.Equal(d == 2, Enabled(Day + d));
		Assert.Equal("50", TextOf("SignUpPanel/MoneyBar/MoneyArea/MoneyLb"));
		// The day's Num label is the gold it pays.
		int num = int.Parse(TextOf(Day + "2/Num"));
		Click(Day + "2");
		Assert.False(Enabled(Day + "2"));
		// Claiming reloads the scene; after 3 s the reload has counted a second play.
		Wait(3);
		Assert.Equal(50 + num, Save.gold);
		Assert.Equal(2, Save.signupDays);
		Assert.Equal(2, Save.playTime);
		// The gold label uses the same GetNumStr format as the rest of the UI.
		Assert.Equal(StringUtils.GetNumStr(50 + num), TextOf(Gold));
		NoExceptions();
	}

	[Fact]
	public void SignInShowsOnceADayForSevenDaysAndCloseSkipsItForTheSession()
	{
		// After all seven days are claimed, the boot goes straight to the tap-to-start panel.
		Boot(SignedYesterday(7));
		Assert.NotNull(Mgr.uiMgr.Get<TapToStartPanel>());
		// A player with no sign-in from yesterday gets no sign-in panel.
		Boot(Returning());
		Assert.Null(Mgr.uiMgr.Get<SignUpPanel>());
		Boot(SignedYesterday(3, 10));
		Assert.True(Enabled(Day + "4"));
		Click("SignUpPanel/CloseBtn");
		Wait(3);
		// Closing clears canSignUp, so a scene change in the same session doesn't reopen the panel
		// and no gold or day is added.
		Assert.False(SignUpPanel.canSignUp);
		Assert.Null(Mgr.uiMgr.Get<SignUpPanel>());
		Assert.Equal("10", TextOf(Gold));
		Assert.Equal(10, Save.gold);
		Assert.Equal(3, Save.signupDays);
		SceneStatic.ChangeGameScene();
		Wait(3);
		Assert.Null(Mgr.uiMgr.Get<SignUpPanel>());
		NoExceptions();
	}

	[Fact]
	public void TheFourTabsShowTheirLocalizedTitleValueAndPrice()
	{
		PlayerInfo p = Returning(1234);
		p.damageLvl = 2; p.speedLvl = 3; p.rewardLvl = 4; p.offlineLvl = 5; p.currentLevel = 7;
		Boot(p);
		// 1234 gold shows as "1.23K".
		Assert.Equal("1.23K", TextOf(Gold));
		Assert.Equal("7", TextOf("TapToStartPanel/MoneyBar/CurrentLvl/LevelLb"));
		string[] keys = { "Fire", "Speed", "Reward", "Offline" };
		int[] lvl = { 2, 3, 4, 5 };
		// Damage, reward and offline show as whole percentages; speed shows as a number in
		// GetNumStr format.
		string[] value = { (2.GetBulletDamage() * 100).ToString("0") + "%", StringUtils.GetNumStr(3.GetBulletSpeed()),
			(4.GetReward() * 100).ToString("0") + "%", (5.GetOffline() * 100).ToString("0") + "%" };
		int ad = AdTab();
		for (int t = 0; t < 4; t++)
		{
			Click(Bar + Tabs[t]);
			Assert.Equal(Mgr.localizationMgr.GetStr(keys[t]), TextOf(Info + "InfoTitleTxt"));
			// The title must differ from the raw key, proving it went through localization.
			Assert.NotEqual(keys[t], TextOf(Info + "InfoTitleTxt"));
			Assert.Equal(value[t], TextOf(Info + "DetailTxt"));
			// Exactly one upgrade button shows on each tab; the video button only on the session's
			// tab.
			Assert.Equal(t != ad, Shown(Info + "UpgradeBtn"));
			Assert.Equal(t == ad, Shown(Info + "AdUpgradeBtn"));
			// The gold button's price label is set even on the video tab, where the button is
			// hidden.
			Assert.Equal(StringUtils.GetNumStr(lvl[t].GetLevelGold()), TextOf(Info + "UpgradeBtn/UpgradeTxt/UpgradePriceLbTxt"));
		}
		NoExceptions();
	}

	[Fact]
	public void UpgradeBuysOneLevelAndRefreshesTheLabels()
	{
		Boot(Returning(0));
		// Uses speed (tab 1), or reward (tab 2) when speed is the video tab; p0 and p1 are the
		// prices of levels 0 and 1.
		int tab = AdTab() == 1 ? 2 : 1, p0 = 0.GetLevelGold(), p1 = 1.GetLevelGold();
		Click(Bar + Tabs[tab]);
		Assert.False(Enabled(Info + "UpgradeBtn"));
		// Enough for one level and one gold short of the next.
		PlayerInfo.IncreaseGold(p0 + p1 - 1);
		// A frame lets the button refresh after the gold changes.
		Engine.Step();
		Assert.True(Enabled(Info + "UpgradeBtn"));
		Click(Info + "UpgradeBtn");
		PlayerInfo s = Save;
		Assert.Equal(p1 - 1, s.gold);
		Assert.Equal(1, tab == 1 ? s.speedLvl : s.rewardLvl);
		// The other three attributes stay at level 0.
		Assert.Equal(0, s.damageLvl + s.offlineLvl + (tab == 1 ? s.rewardLvl : s.speedLvl));
		Assert.Equal(StringUtils.GetNumStr(p1 - 1), TextOf(Gold));
		Assert.Equal(StringUtils.GetNumStr(p1), TextOf(Info + "UpgradeBtn/UpgradeTxt/UpgradePriceLbTxt"));
		Assert.Equal(tab == 1 ? StringUtils.GetNumStr(1.GetBulletSpeed()) : (1.GetReward() * 100).ToString("0") + "%", TextOf(Info + "DetailTxt"));
		// p1 - 1 left is one short of p1, so the button disables again.
		Assert.False(Enabled(Info + "UpgradeBtn"));
		NoExceptions();
	}

	[Fact]
	public void UpgradeTakesExactlyThePriceAndStopsAtTheLastLevel()
	{
		Boot(Returning(0));
		// last is the highest level index in the level data.
		int last = Mgr.protoMgr.GetData().m_LevelData.Count - 1, tab = AdTab() == 1 ? 2 : 1;
		PlayerInfo p = Save;
		p.damageLvl = last;
		p.speedLvl = p.rewardLvl = last - 1;
		// Damage is maxed and speed and reward are one below; saved before the gold changes.
		Mgr.saveMgr.Save(p);
		// Gold exactly matches the price of the last upgrade.
		PlayerInfo.IncreaseGold((last - 1).GetLevelGold());
		Engine.Step();
		// The tab shown at boot displays level last's price while its button stays disabled.
		Assert.Equal(StringUtils.GetNumStr(last.GetLevelGold()), TextOf(Info + "UpgradeBtn/UpgradeTxt/UpgradePriceLbTxt"));
		Assert.False(Enabled(Info + "UpgradeBtn"));
		Click(Bar + Tabs[tab]);
		Click(Info + "UpgradeBtn");
		// The upgrade spends exactly its price, leaving 0.
		Assert.Equal(0, Save.gold);
		Assert.Equal(last, tab == 1 ? Save.speedLvl : Save.rewardLvl);
		// Even a huge amount of gold can't buy past the last level.
		PlayerInfo.IncreaseGold(int.MaxValue / 2);
		Engine.Step();
		Assert.False(Enabled(Info + "UpgradeBtn"));
		// The session's video tab at the last level offers no free upgrade either.
		p = Save;
		p.damageLvl = p.speedLvl = p.rewardLvl = p.offlineLvl = last;
		Mgr.saveMgr.Save(p);
		// Switches away and back so the video tab redraws with every attribute at the last level.
		Click(Bar + Tabs[(AdTab() + 1) % 4]);
		Click(Bar + Tabs[AdTab()]);
		Assert.False(Shown(Info + "AdUpgradeBtn"));
		Assert.False(Enabled(Info + "UpgradeBtn"));
		NoExceptions();
	}

	[Fact]
	public void TheSessionsTabUpgradesFreeByVideoOnce()
	{
		Boot(Returning(0));
		int ad = AdTab();
		// The tab open at boot keeps the gold button even when it is the video tab.
		Assert.True(Shown(Info + "UpgradeBtn"));               // the tab opened with the panel keeps the gold button
		Click(Bar + Tabs[(ad + 1) % 4]);
		Assert.False(Shown(Info + "AdUpgradeBtn"));
		Click(Bar + Tabs[ad]);
		Assert.False(Shown(Info + "UpgradeBtn"));
		// The free upgrade raises only the video tab's attribute to level 1 and leaves gold at 0.
		Click(Info + "AdUpgradeBtn");
		Wait(1);
		PlayerInfo s = Save;
		int[] lvl = { s.damageLvl, s.speedLvl, s.rewardLvl, s.offlineLvl };
		for (int t = 0; t < 4; t++)
			Assert.Equal(t == ad ? 1 : 0, lvl[t]);
		Assert.Equal(0, s.gold);
		// After the video, the gold button comes back with level 1's price.
		Assert.True(Shown(Info + "UpgradeBtn"));
		Assert.Equal(StringUtils.GetNumStr(1.GetLevelGold()), TextOf(Info + "UpgradeBtn/UpgradeTxt/UpgradePriceLbTxt"));
		// Reopening the tab shows no video button again in this session.
		Click(Bar + Tabs[(ad + 1) % 4]);
		Click(Bar + Tabs[ad]);
		Assert.False(Shown(Info + "AdUpgradeBtn"));
		NoExceptions();
	}

	[Fact]
	public void CoinsByVideoPayTheLowestLevelsPrice()
	{
		PlayerInfo p = Returning(40);
		p.currentLevel = 3; p.damageLvl = 22; p.speedLvl = 20; p.rewardLvl = 25; p.offlineLvl = 30;
		Boot(p);
		// Pays the price of the lowest of the four levels (20 here), clamped to 100..2000.
		int pay = Mathf.Clamp(20.GetLevelGold(), 100, 2000);
		Assert.True(Save.finishShowBuyMoney);
		Click("TapToStartPanel/MoneyBar/BuyMoneyBtn/BuyMoneyBtn");
		// The button disables once pressed; gold is paid about 3 s later.
		Assert.False(Enabled("TapToStartPanel/MoneyBar/BuyMoneyBtn/BuyMoneyBtn"));
		Assert.Equal(40, Save.gold);                            // paid when the coins land
		Wait(3);
		Assert.Equal(40 + pay, Save.gold);
		Assert.Equal(StringUtils.GetNumStr(40 + pay), TextOf(Gold));
		NoExceptions();
	}

	[Fact]
	public void CoinsByVideoShowFromLevelThreeOnceThenEverySixthPlayAndClampThePay()
	{
		PlayerInfo p = Returning();
		// Below level 3 the coins button doesn't show.
		p.currentLevel = 2;
		Boot(p);
		Assert.False(Shown("TapToStartPanel/MoneyBar/BuyMoneyBtn/BuyMoneyBtn"));
		// playTime 6 becomes 7 on boot, which doesn't show the button.
		p.currentLevel = 3; p.finishShowBuyMoney = true; p.playTime = 6;
		Boot(p);
		Assert.False(Shown("TapToStartPanel/MoneyBar/BuyMoneyBtn/BuyMoneyBtn"));   // playTime 7
		// playTime 5 becomes 6 on boot, which shows it.
		p.playTime = 5;
		Boot(p);
		Click("TapToStartPanel/MoneyBar/BuyMoneyBtn/BuyMoneyBtn");
		Wait(3);
		Assert.Equal(100, Save.gold);                           // level 0's price is below 100
		// At level 60 the price is above 2000, so the pay is clamped to 2000; finishShowBuyMoney
		// false shows the button again.
		p.damageLvl = p.speedLvl = p.rewardLvl = p.offlineLvl = 60;
		p.finishShowBuyMoney = false;
		Boot(p);
		Assert.True(60.GetLevelGold() > 2000);
		Click("TapToStartPanel/MoneyBar/BuyMoneyBtn/BuyMoneyBtn");
		Wait(3);
		Assert.Equal(2000, Save.gold);
		NoExceptions();
	}

	[Fact]
	public void SoundAndVibrationToggle()
	{
		Boot(Returning());
		Click(Top + "SoundBtn");
		Assert.True(Shown(Top + "NoSoundBtn"));
		Assert.False(Shown(Top + "SoundBtn"));
		// With sound off, PlaySound adds no "Sound:" entry to the log.
		Mgr.audioMgr.PlaySound("coinSound", true);
		Assert.DoesNotContain("Sound: coinSound", log);
		Click(Top + "NoSoundBtn");
		Mgr.audioMgr.PlaySound("coinSound", true);
		Assert.Contains("Sound: coinSound", log);
		// The vibration buttons switch AppStatic.playVibrate, and each shows the other button.
		Click(Top + "NoVibrateBtn");
		Assert.True(AppStatic.playVibrate);
		Assert.True(Shown(Top + "VibrateBtn"));
		Click(Top + "VibrateBtn");
		Assert.False(AppStatic.playVibrate);
		Assert.True(Shown(Top + "NoVibrateBtn"));
		NoExceptions();
	}

	[Fact]
	public void CarShopBrowsesBuysSelectsAndCancels()
	{
		Boot(Returning(0));
		Click(Top + "BuyCarBtn");
		Wait(1);
		// Car 0 is in use: the button says the localized Use and is disabled.
		Assert.Equal(Mgr.localizationMgr.GetStr("Use"), TextOf(Shop + "BuyBtn/CarGoldLb"));
		Assert.False(Enabled(Shop + "BuyBtn"));
		Click(Shop + "NextBtn");
		Wait(1);
		// Car 1's price is twice its Cost from the data.
		int price = 1.GetCarGold(), cost = Mgr.protoMgr.GetData().m_CarData[1].Cost;
		Assert.Equal(cost * 2, price);
		Assert.Equal(price.ToString(), TextOf(Shop + "BuyBtn/CarGoldLb"));
		Assert.False(Enabled(Shop + "BuyBtn"));
		// The shown car fires bullets inside the shop.
		Assert.NotEmpty(UI(Shop + "CarRoot").GetComponentsInChildren<BulletCom>());
		// The debug action adds the gold needed to buy.
		Assert.True(LunarConsole.RunAction("Add 10000w Coin"));
		int gold = Save.gold;
		// Going back and forth redraws car 1 with the new gold.
		Click(Shop + "PreBtn");
		Click(Shop + "NextBtn");
		Wait(1);
		Click(Shop + "BuyBtn");
		Assert.Equal(gold - price, Save.gold);
		// Buying adds the car to the unlocked list and makes it the car in use.
		Assert.Equal(new[] { 0, 1 }, Save.unlockCars);
		Assert.Equal(1, Save.lastCarId);
		Assert.Equal(Mgr.localizationMgr.GetStr("Use"), TextOf(Shop + "BuyBtn/CarGoldLb"));
		Assert.False(Enabled(Shop + "BuyBtn"));
		Click(Shop + "NextBtn");
		Wait(1);
		// Car 2's price is four times its Cost.
		Assert.Equal((Mgr.protoMgr.GetData().m_CarData[2].Cost * 4).ToString(), TextOf(Shop + "BuyBtn/CarGoldLb"));
		Click(Shop + "PreBtn");
		Click(Shop + "PreBtn");
		Wait(1);
		Assert.Equal(Mgr.localizationMgr.GetStr("Use"), TextOf(Shop + "BuyBtn/CarGoldLb"));
		// Choosing owned car 0 costs nothing and makes it the car in use.
		Click(Shop + "BuyBtn");
		Assert.Equal(0, Save.lastCarId);
		Assert.Equal(gold - price, Save.gold);
		// Going back from car 0 wraps around to the last car.
		Click(Shop + "PreBtn");
		Wait(1);
		int lastCar = Mgr.protoMgr.GetData().m_CarData.Count - 1;
		Assert.Equal(lastCar.GetCarGold().ToString(), TextOf(Shop + "BuyBtn/CarGoldLb"));
		// Going forward from the last car wraps back to car 0.
		Click(Shop + "NextBtn");
		Wait(1);
		Assert.False(Enabled(Shop + "BuyBtn"));                  // car 0 again, in use
		Click(Shop + "CancelBtn");
		Assert.Null(Mgr.uiMgr.Get<CarShopPanel>());
		NoExceptions();
	}

	[Fact]
	public void TheShopGoesByCarIdsWhereTheyDifferFromTheirPlaces()
	{
		Boot(Returning());
		string shipped = StaticProtoDataManager.PROTO_PATH, copy = Application.persistentDataPath + "/Protos/DataSources.bytes";
		DataSources d = Mgr.protoMgr.GetData();
		// Every car id is shifted by 10, so ids differ from their places in the list.
		d.m_CarData.ForEach(c => c.Id += 10);
		Directory.CreateDirectory(Path.GetDirectoryName(copy));
		// Writes the changed data with protobuf-net to a copy that the next boot loads.
		using (var f = File.Create(copy)) ProtoBuf.Serializer.Serialize(f, d);
		// The finally block restores the data path for the tests that follow.
		try
		{
			StaticProtoDataManager.PROTO_PATH = copy;
			PlayerInfo p = Returning(100000);
			p.lastCarId = 10;
			p.unlockCars = new List<int> { 10 };
			Boot(p);
			string use = Mgr.localizationMgr.GetStr("Use");
			Click(Top + "BuyCarBtn");
			Wait(1);
			Assert.Equal(use, TextOf(Shop + "BuyBtn/CarGoldLb"));
			Assert.False(Enabled(Shop + "BuyBtn"));
			Click(Shop + "NextBtn");
			Wait(1);
			// The car at place 1 has id 11 and is priced by 11.GetCarGold().
			Assert.Equal(11.GetCarGold().ToString(), TextOf(Shop + "BuyBtn/CarGoldLb"));
			Click(Shop + "BuyBtn");
			Assert.Equal(new[] { 10, 11 }, Save.unlockCars);
			Assert.Equal(11, Save.lastCarId);
			Click(Shop + "PreBtn");
			Wait(1);
			Assert.Equal(use, TextOf(Shop + "BuyBtn/CarGoldLb"));
			// An owned car that isn't in use can be chosen.
			Assert.True(Enabled(Shop + "BuyBtn"));               // owned, not in use
			Click(Shop + "CancelBtn");
			Click(Top + "BuyCarBtn");
			Wait(1);
			// The reopened bar starts at place 1, where the car in use (id 11) sits.
			Assert.Equal(1, UI(Shop + "CarBar").GetComponent<CarBarCom>().GetCurrentCarId);
			Assert.False(Enabled(Shop + "BuyBtn"));
			NoExceptions();
		}
		finally { StaticProtoDataManager.PROTO_PATH = shipped; }
	}

	void Drag(float x1, float x2)
	{
		// A horizontal drag at y 790 in 20 steps, then 1 s for the bar to snap.
		Drag(x1, 640 + 150, x2, 640 + 150, 20);                 // the car bar's row on the screen
		Wait(1);
	}

	[Fact]
	public void DraggingTheCarBarSnapsToTheCarNearestTheMiddle()
	{
		Boot(Returning(0));
		Click(Top + "BuyCarBtn");
		Wait(1);
		CarBarCom bar = UI(Shop + "CarBar").GetComponent<CarBarCom>();
		Drag(500, 330);                                         // 170 px: car 1 is 70 px off the middle
		Assert.Equal(1, bar.GetCurrentCarId);
		Assert.Equal(1.GetCarGold().ToString(), TextOf(Shop + "BuyBtn/CarGoldLb"));
		Drag(600, 50);                                          // 550 px more: car 3 is 40 px off
		Assert.Equal(3, bar.GetCurrentCarId);
		// The snapped car's centre lies within 0.01 of the bar's middle.
		Assert.True(Mathf.Abs(bar.carPos[3].transform.position.x - bar.carMiddlePos.position.x) < 0.01f);
		Drag(50, 700);                                          // past the first car
		Assert.Equal(0, bar.GetCurrentCarId);
		Assert.Equal(Mgr.localizationMgr.GetStr("Use"), TextOf(Shop + "BuyBtn/CarGoldLb"));
		NoExceptions();
	}

	[Fact]
	public void RatingPromptLightsStarsAndTheFifthOpensTheMarket()
	{
		PlayerInfo p = Returning();
		// A second start, with the wait counter preset to 3, so the boot's wait doesn't show the
		// prompt but the scene change's wait does.
		p.startGameTime = 1;
		SetWaits(3);
		Boot(p);
		Assert.Null(Mgr.uiMgr.Get<EvaluationPanel>());
		SceneStatic.ChangeGameScene();
		Wait(3);
		Assert.True(Save.hadShowEvaluation);
		const string stars = "EvaluationPanel/Bg/StarList/Star";
		// Star 5's colour is taken as the colour of an unlit star.
		Color off = UI(stars + "5").GetComponent<Image>().color;
		// Clicking star 3 turns stars 1 to 3 white and leaves 4 and 5 unlit.
		Click(stars + "3");
		for (int i = 1; i <= 5; i++)
			Assert.Equal(i <= 3 ? Color.white : off, UI(stars + i).GetComponent<Image>().color);
		// The fifth star opens the app's store page, built from Application.identifier, and closes
		// the panel.
		Click(stars + "5");
		Assert.Equal("market://details?id=" + Application.identifier, Application.lastOpenedURL);
		Assert.Null(Mgr.uiMgr.Get<EvaluationPanel>());
		NoExceptions();
	}

	[Fact]
	public void RatingPromptNeedsTwoStartsAFifthWaitAndShowsOnce()
	{
		PlayerInfo p = Returning();
		// The counter set to 4 makes this boot's wait the 5th, but the prompt also needs a later
		// start.
		SetWaits(4);
		Boot(p);                                                // first start, 5th wait
		Assert.Null(Mgr.uiMgr.Get<EvaluationPanel>());
		p.startGameTime = 3;
		SetWaits(8);
		Boot(p);                                            // 9th wait
		Assert.Null(Mgr.uiMgr.Get<EvaluationPanel>());
		SceneStatic.ChangeGameScene();
		Wait(3);                                                // 10th
		Click("EvaluationPanel/Bg/CloseBtn");
		Assert.Null(Mgr.uiMgr.Get<EvaluationPanel>());
		// Closing opens no page.
		Assert.Null(Application.lastOpenedURL);
		// After it has been shown once, the 15th wait doesn't show it again.
		SetWaits(14);
		SceneStatic.ChangeGameScene();
		Wait(3);                                                // 15th, already shown
		Assert.Null(Mgr.uiMgr.Get<EvaluationPanel>());
		NoExceptions();
	}

	[Fact]
	public void DebugActionsAddCoinsAndALevel()
	{
		Boot(Returning(50));
		// The coin action adds 100000000 gold.
		Assert.True(LunarConsole.RunAction("Add 10000w Coin"));
		Assert.Equal(50 + 100000000, Save.gold);
		// The level action raises the saved level by one and leaves gold untouched.
		Assert.True(LunarConsole.RunAction("level will add 1"));
		Assert.Equal(2, Save.currentLevel);
		Assert.Equal(50 + 100000000, Save.gold);
		// After a scene change the labels show the new gold and level.
		SceneStatic.ChangeGameScene();
		Wait(3);
		Assert.Equal(StringUtils.GetNumStr(50 + 100000000), TextOf(Gold));
		Assert.Equal("2", TextOf("TapToStartPanel/MoneyBar/CurrentLvl/LevelLb"));
		NoExceptions();
	}
}
