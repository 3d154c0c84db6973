/*
 * Holds the player's saved progress, plus static helpers that each load the record from the save
 * manager, change it, save it and raise a change event. GetDefault supplies a new player's values.
 * The purchase helpers share one pattern: look up the price for the current level or car id, and
 * only if the gold covers it deduct the price, advance, save and broadcast the new gold total.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInfo {

	/// <summary>
	/// Cash-style balance that MoneyManager compares against AppStatic.moneyWebLine; it is a float,
	/// unlike gold.
	/// </summary>
	public float money;
	public int gold;
	public int damageLvl;
	public int speedLvl;
	public int rewardLvl;
	public int offlineLvl;
	public int lastCarId;
	public int currentLevel;
	public bool firstPlay;
	public string lastLoginTimeDate;
	public string lastLogoutTimeDate;
	/// <summary>
	/// Text stamp from TimeUtils.GetDateTimeStr of the last money check. An empty value means never
	/// checked, which MoneyManager treats as eligible.
	/// </summary>
	public string lastMoneyTimeDate;
	/// <summary>
	/// Used as a flag: 1 when the last money check allowed the reward, 0 otherwise.
	/// </summary>
	public int lastMoneyTime;
	/// <summary>
	/// Ids of owned cars. The default record starts with car 0, so a new player owns one car.
	/// </summary>
	public List<int> unlockCars = new List<int>();
	public string addvertingId;
	public int playTime;
	/// <summary>
	/// The init scene adds one to this at each app launch.
	/// </summary>
	public int startGameTime;
	public bool finishShowBuyMoney;
	public bool hadShowEvaluation;
	public int clickButtonTime;
	public string lastSignupDate;
	public int signupDays;

	/// <summary>
	/// Values for a fresh save: level 1, firstPlay true so the start scene loads the tutorial
	/// chapter, and both login and logout stamps set to now.
	/// </summary>
	public static PlayerInfo GetDefault() {
		return new PlayerInfo {
			money = 0,
			gold = 0,
			damageLvl = 0,
			speedLvl = 0,
			rewardLvl = 0,
			offlineLvl = 0,
			currentLevel = 1,
			lastCarId = 0,
			unlockCars = new List<int> { 0 },
			firstPlay = true,
			lastLogoutTimeDate = TimeUtils.GetDateTimeStr(),
			lastLoginTimeDate = TimeUtils.GetDateTimeStr(),
			lastMoneyTimeDate = string.Empty,
			lastMoneyTime = 0,
			addvertingId = "0",
			playTime = 0,
			clickButtonTime = 0,
			startGameTime = 0,
			finishShowBuyMoney = false,
			hadShowEvaluation = false,
			lastSignupDate = string.Empty,
			signupDays = 0,
		};
	}

	public static void IncreaseGold(int g) {
		PlayerInfo info = Mgr.saveMgr.Load<PlayerInfo>();
		info.gold += g;
		Mgr.saveMgr.Save<PlayerInfo>(info);
		// Listeners receive the new gold total, not the amount added.
		EvtDispatcher.Trigger(Events.OnGoldChange, info.gold);
	}

	public static void PassChapter(int c, int maxC) {
		PlayerInfo info = Mgr.saveMgr.Load<PlayerInfo>();
		// Moves to the next chapter but caps at maxC. For example, passing chapter 5 with a max of
		// 5 leaves currentLevel at 5 rather than 6.
		info.currentLevel = Mathf.Min(c + 1, maxC);
		Mgr.saveMgr.Save<PlayerInfo>(info);
		EvtDispatcher.Trigger(Events.OnChapterChange, info.currentLevel);
	}

	public static bool BuySpdLevel() {
		PlayerInfo info = Mgr.saveMgr.Load<PlayerInfo>();
		// The price comes from the current level through the GetLevelGold extension. Gold exactly
		// equal to the price is enough and leaves 0. The other level purchases follow the same
		// steps.
		int gold = info.speedLvl.GetLevelGold();
		if (gold <= info.gold) {
			info.gold -= gold;
			info.speedLvl++;
			Mgr.saveMgr.Save<PlayerInfo>(info);
			EvtDispatcher.Trigger(Events.OnGoldChange, info.gold);
			return true;
		}
		return false;
	}

	public static bool BuyDamLevel() {
		PlayerInfo info = Mgr.saveMgr.Load<PlayerInfo>();
		int gold = info.damageLvl.GetLevelGold();
		if (gold <= info.gold) {
			info.gold -= gold;
			info.damageLvl++;
			Mgr.saveMgr.Save<PlayerInfo>(info);
			EvtDispatcher.Trigger(Events.OnGoldChange, info.gold);

			return true;
		}
		return false;
	}

	public static bool BuyRewardLevel() {
		PlayerInfo info = Mgr.saveMgr.Load<PlayerInfo>();
		int gold = info.rewardLvl.GetLevelGold();
		if (gold <= info.gold) {
			info.gold -= gold;
			info.rewardLvl++;
			Mgr.saveMgr.Save<PlayerInfo>(info);
			EvtDispatcher.Trigger(Events.OnGoldChange, info.gold);
			return true;
		}
		return false;
	}

	public static bool BuyOfflineLevel() {
		PlayerInfo info = Mgr.saveMgr.Load<PlayerInfo>();
		int gold = info.offlineLvl.GetLevelGold();
		if (gold <= info.gold) {
			info.gold -= gold;
			info.offlineLvl++;
			Mgr.saveMgr.Save<PlayerInfo>(info);
			EvtDispatcher.Trigger(Events.OnGoldChange, info.gold);
			return true;
		}
		return false;
	}

	public static bool BuyCar(int id) {
		PlayerInfo info = Mgr.saveMgr.Load<PlayerInfo>();
		int gold = id.GetCarGold();
		if (gold <= info.gold) {
			info.gold -= gold;
			// A repeated id is appended again; the list is not deduplicated.
			info.unlockCars.Add(id);
			Mgr.saveMgr.Save<PlayerInfo>(info);
			EvtDispatcher.Trigger(Events.OnGoldChange, info.gold);
			return true;
		}
		return false;
	}


}
