/*
 * Offline reward popup. Init pauses the game, saves and zeroes the bullet and car scales, binds
 * the buttons, builds a coin factory, shows the saved gold, picks where coins fly to and hides the
 * video button when no ad can play. ShowReward turns offline minutes into gold and loads the roll
 * options. Collect pays that gold scaled by the offline level, and the video path pays a rolled
 * multiple. Either path flies coins, credits the gold and closes the panel. Close restores the
 * saved scales.
 */
using System;
using System.Collections.Generic;
using CFramework;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class OfflineRewardPanel : UIObject
{
    public OfflineRewardPanelCom m_panel;
    int gold = 0;
    /// <summary>
    /// Scale values saved at Init and written back on Close.
    /// </summary>
    float bulletTimeScale;
    float carTimeScale;
    public CoinFactory coinFactory;
    Transform coinDes;
    RollNumCom rollCom;

    public override void Init()
    {
        base.Init();
        Mgr.uiMgr.AddMask(this);
        TimeUtils.PauseGame();
        bulletTimeScale = AppStatic.bulletTimeScale;
        carTimeScale = AppStatic.carTimeScale;
        AppStatic.bulletTimeScale = 0;
        AppStatic.carTimeScale = 0;
        m_panel = m_go.GetComponent<OfflineRewardPanelCom>();

        m_panel.CollectBtn.onClick.AddListener(OnClickCollect);
        m_panel.WatchVideoBtn.onClick.AddListener(OnClickTriple);

        coinFactory = new CoinFactory(m_panel.transform.parent, true);

        rollCom = m_panel.transform.Find("BG/WatchVideoBtn/Reward").GetComponent<RollNumCom>();

        PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
        m_panel.MoneyLb.text = StringUtils.GetNumStr(playerInfo.gold);

        // With one CoinDes-tagged object, it is the target. With none, the panel's reward image is
        // used. With several, the first is used and the panel's money bar is hidden.
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag("CoinDes");
        if(objectsWithTag.Length == 1)
        {
            coinDes = objectsWithTag[0].transform;
        }
        else if(objectsWithTag.Length == 0){
            coinDes = m_panel.RewardImage;
        }
        else if(objectsWithTag.Length > 1){
            coinDes = objectsWithTag[0].transform;
            m_panel.MoneyBar.gameObject.SetActive(false);
        }

        // The video button is hidden if the ad isn't ready or if AppStatic.hasAd is false.
        if(!ADManager.inst.IsRewardADReady("YOUR_REWARDED_AD_UNIT_ID") || !AppStatic.hasAd){
			HideRewardBtn();
		}else{
            AnalyticsManager.inst.SetEvent("OfflineRewardAdJudgeClick");
        }
    }

    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);
        AppStatic.bulletTimeScale = bulletTimeScale;
        AppStatic.carTimeScale = carTimeScale;
        TimeUtils.ResumeGame();
        m_panel.CollectBtn.interactable = true;
        m_panel.WatchVideoBtn.interactable = true;
        base.Close();
    }

    private void HideRewardBtn()
	{
		m_panel.WatchVideoBtn.gameObject.SetActive(false);
	}

    public void ShowReward(TimeSpan tsp)
    {
        int day = tsp.Days;
        int hour = tsp.Hours;
        int min = tsp.Minutes;

        // Minutes offline, clamped to 1..9999: 1 day 2 h 5 min gives 1440 + 120 + 5 = 1565. Zero
        // minutes gives 1.
        gold = day * 24 * 60 + hour * 60 + min;
        gold = Mathf.Clamp(gold, 1, 9999);

        m_panel.RewardNumTxt.text = StringUtils.GetNumStr(gold);

        if(rollCom != null){
            Dictionary<string, float> options = new Dictionary<string, float>();
            // Weights are 65, 34, 1 and 0 for ×3, ×5, ×10 and ×100. The keys are display strings,
            // which OnClickTriple parses back to numbers.
            options.Add(StringUtils.GetNumStr(gold * 3), 65);
            options.Add(StringUtils.GetNumStr(gold * 5), 34);
            options.Add(StringUtils.GetNumStr(gold * 10), 1);
            options.Add(StringUtils.GetNumStr(gold * 100), 0);
            rollCom.SetRandOptions(options);
        }
    }

    public void OnClickCollect(){
        // Disable both buttons so only one reward path can run, once.
        m_panel.WatchVideoBtn.interactable = false;
        m_panel.CollectBtn.interactable = false;
        ReciveCoin(m_panel.CollectBtn.transform, GetGold(gold));
    }

    public void OnClickTriple(){
        // Collect is locked while the ad runs and unlocked again if the ad fails.
        m_panel.CollectBtn.interactable = false;
		ADManager.inst.ShowRewardVideoAD("YOUR_REWARDED_AD_UNIT_ID", (flag)=>{
			if(flag){
                AnalyticsManager.inst.SetEvent("OfflineRewardAdShow");
                rollCom.Select(t=>{
                    // The rolled string becomes the payout directly; GetGold is not applied on
                    // this path.
                    int value = StringUtils.GetNumInt(t);
                    ReciveCoin(m_panel.WatchVideoBtn.transform, value);
                });
			}else{
				Debug.Log("Watch Video Fail!");
				// The plain reward stays on offer.
				m_panel.CollectBtn.interactable = true;
			}
		});
    }

    private void ReciveCoin(Transform start, int money)
    {
        // Coin count depends on the amount: under 500 gives 10 coins, under 2000 gives 20,
        // otherwise 30. For example, 1565 gives 20.
        int num = 0;
        if(money < 500)
        {
            num = 10;
        }
        else if(money < 2000)
        {
            num = 20;
        }
        else{
            num = 30;
        }
        List<GameObject> objs = coinFactory.CreateUI(start.position, m_panel.transform.parent, num);
        // Gold is credited and the panel closed only after the coins finish flying.
        CoinEffCom.BoomAndFlyTo(objs, coinDes.position, 200, 50, () => {
            PlayerInfo.IncreaseGold(money);
            ClosePanel();
        });
    }

    /// <summary>离线时长领取 </summary>
    public int GetGold(int g)
    {
        PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
        float r = playerInfo.offlineLvl.GetOffline(); 
        // Rounds down: 1565 minutes with a rate of 0.5 pays 782.
        return Mathf.FloorToInt(g * r);
    }

    public void ClosePanel()
    {
        // Disposes the coin factory before the panel closes.
        coinFactory.Dispose();
        Mgr.uiMgr.Close<OfflineRewardPanel>(false);
    }
}
