/*
 * Bootstrap scene. Once Mgr finishes initialising, it starts analytics, counts this launch in the
 * saved record, sets up ads and the money check, and then moves to the game scene. CheckRecord
 * runs before MoneyManager.Init, so a record exists when Init loads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class S0_InitScene : MonoBehaviour {
	void Start() {
		Mgr.inst.Init(() => {
			AnalyticsManager.inst.InitAnalytics();
			CheckRecord();
			InitSelfMgr();
			SceneStatic.ChangeGameScene();

		});
	}

	void CheckRecord() {
		// A missing save is replaced by the default record here and saved, so later loads find
		// one.
		PlayerInfo record = Mgr.saveMgr.Load<PlayerInfo>() ?? PlayerInfo.GetDefault();
		record.startGameTime += 1;
		Mgr.saveMgr.Save<PlayerInfo>(record);
	}

	void InitSelfMgr() {
		List<string> adKey = new List<string>() { "AD_UNIT_ID_PLACEHOLDER" };
		List<string> banner = new List<string>() { "YOUR_INTERSTITIAL_AD_UNIT_ID" };
		ADManager.inst = new ADManager(adKey, banner, new List<string>() { "REWARDED_AD_UNIT_ID", "YOUR_REWARDED_AD_UNIT_ID", "YOUR_REWARDED_VIDEO_AD_UNIT_ID", "YOUR_REBORN_AD_PLACEMENT_ID" });
		ADManager.inst.Init();
		MoneyManager.inst.Init();
	}
}
