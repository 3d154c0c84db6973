/*
 * Shows the end-of-chapter reward: progress between two levels, a base coin reward, and an
 * optional ad that rolls a multiplied reward. Init adds a mask, shows the player's gold, and hides
 * the video button unless an ad is ready and ads are enabled. SetCollect then fills in the numbers
 * and the roll options. Collect or a completed ad leads to ReciveCoin, which animates coins to the
 * "CoinDes" target and only then credits gold, closes the panel and changes scene.
 */
using System.Collections.Generic;
using CFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChapterRewardPanel : UIObject
{
    private const string RewardVideoAdUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

    public ChapterRewardPanelCom m_panel;
    private int normalReward = 0;

    public CoinFactory coinFactory;
    private Transform coinDes;

    public override void Init()
    {
        base.Init();
        Mgr.uiMgr.AddMask(this);
        m_panel = m_go.GetComponent<ChapterRewardPanelCom>();
        coinDes = GameObject.FindGameObjectWithTag("CoinDes").transform;

        m_panel.CollectBtn.onClick.AddListener(OnClickContinue);
        m_panel.WatchVideoBtn.onClick.AddListener(OnClickVideo);

        coinFactory = new CoinFactory(m_panel.transform.parent, true);
        PlayerInfo p = Mgr.saveMgr.Load<PlayerInfo>();
        m_panel.GoldTxtLb.text = StringUtils.GetNumStr(p.gold);
        m_panel.ProgressBar.SetProgress(0);

        // The video button stays only when the ad is ready and AppStatic.hasAd is true; otherwise
        // it is hidden.
        if (!ADManager.inst.IsRewardADReady(RewardVideoAdUnitId) || !AppStatic.hasAd)
        {
            HideRewardBtn();
        }
        else
        {
            AnalyticsManager.inst.SetEvent("ChapterRewardAdJudgeClick");
        }
    }

    void HideRewardBtn()
    {
        m_panel.WatchVideoBtn.gameObject.SetActive(false);
    }

    public void SetCollect(float chapProgress, int crtLvl, int nxtLvl, int coin)
    {
        m_panel.CurrentLvlTxt.text = crtLvl.ToString();
        m_panel.NextLvlTxt.text = nxtLvl.ToString();
        m_panel.ProgressBar.SetProgress(chapProgress);

        SetFailedArea(chapProgress);

        normalReward = coin;
        m_panel.RewardNumTxt.text = normalReward.ToString();


        //Roll
        Dictionary<string, float> options = new Dictionary<string, float>();
        // The clamp runs after the label is written, so a coin of 0 shows "0" while the Collect
        // payout and the roll both use 1.
        normalReward = normalReward >= 1 ? normalReward : 1;
        // Each option is 3, 5, 10 or 100 times the base, keyed by its formatted string and paired
        // with a float; the floats sum to 100. For example, a base of 20 offers 60, 100, 200 and
        // 2000 coins with 60, 37, 2.9 and 0.1.
        options.Add(StringUtils.GetNumStr(normalReward * 3), 60f);
        options.Add(StringUtils.GetNumStr(normalReward * 5), 37f);
        options.Add(StringUtils.GetNumStr(normalReward * 10), 2.9f);
        options.Add(StringUtils.GetNumStr(normalReward * 100), 0.1f);

        m_panel.RollNumLb.SetRandOptions(options);
        m_panel.RollNumLb.onSelectCb = OnSelectRoll;
    }

    void SetFailedArea(float chapProgress)
    {
        // Exactly 1 hides the failure area. Any other value shows the percentage rounded by "#0",
        // e.g. 0.456 becomes 46 followed by the localized "Complete".
        if (chapProgress == 1)
        {
            m_panel.FailedArea.gameObject.SetActive(false);
        }
        else
        {
            m_panel.Complete.text = (chapProgress * 100).ToString("#0") + Mgr.localizationMgr.GetStr("Complete");
            m_panel.FailedArea.gameObject.SetActive(true);
        }
    }

    void OnClickContinue()
    {
        m_panel.WatchVideoBtn.interactable = false;
        m_panel.CollectBtn.interactable = false;
        //金币UI动画
        ReciveCoin(m_panel.CollectBtn.transform, normalReward);
    }

    void OnSelectRoll(string str)
    {
        // The roll hands back the displayed string, and GetNumInt turns it back into the coin
        // amount.
        int num = StringUtils.GetNumInt(str);
        m_panel.WatchVideoBtn.interactable = false;
        m_panel.CollectBtn.interactable = false;
        ReciveCoin(m_panel.WatchVideoBtn.transform, num);
    }

    void ReciveCoin(Transform start, int money)
    {
        int coinNum = 0;
        // The number of coin sprites scales with the amount: under 500 gives 10, under 2000 gives
        // 20, otherwise 30. For example, 1200 coins fly as 20 sprites.
        if (money < 500)
        {
            coinNum = 10;
        }
        else if (money < 2000)
        {
            coinNum = 20;
        }
        else
        {
            coinNum = 30;
        }
        List<GameObject> coins = coinFactory.CreateUI(start.position, m_panel.transform.parent, coinNum);
        // Gold is credited only in the completion callback, after the coins reach coinDes; the
        // panel closes and the scene changes in the same callback.
        CoinEffCom.BoomAndFlyTo(coins, coinDes.position, 200, 50, () =>
        {
            PlayerInfo.IncreaseGold(money);
            Mgr.uiMgr.Close<ChapterRewardPanel>(false);
            SceneStatic.ChangeGameScene(null);
        });
    }

    void OnClickVideo()
    {
        // Collect is disabled before the ad so the base reward can't be taken while the video
        // plays; the roll starts only when the callback reports success.
        m_panel.CollectBtn.interactable = false;
        ADManager.inst.ShowRewardVideoAD(RewardVideoAdUnitId, (flag) =>
        {
            if (flag)
            {
                AnalyticsManager.inst.SetEvent("ChapterRewardAdShow");
                m_panel.RollNumLb.Select(OnSelectRoll, string.Empty);
            }
        });
    }

    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);
        m_panel.CollectBtn.onClick.RemoveListener(OnClickContinue);
        m_panel.WatchVideoBtn.onClick.RemoveListener(OnClickVideo);

        // Restores both buttons, clears the roll callback and empties the progress bar, undoing
        // what Init, SetCollect and the click handlers changed.
        if (m_panel.CollectBtn != null)
        {
            m_panel.CollectBtn.interactable = true;
        }
        m_panel.WatchVideoBtn.interactable = true;
        m_panel.RollNumLb.onSelectCb = null;
        m_panel.ProgressBar.SetProgress(0);
        base.Close();
    }
}
