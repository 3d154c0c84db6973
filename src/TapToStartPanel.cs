/*
 * Drives the start screen: it shows the saved gold, level and money, lets the player pick one of
 * four upgrade tabs and buy the shown level with gold or with a rewarded ad, pays out ad gold as
 * flying coins, toggles sound and vibration, and opens the draw and car-shop panels. Init finds
 * the TapToStartPanelCom, builds the coin factory, decides the buy-money button, registers
 * listeners and then calls InitData. InitData redraws the chosen tab, the header values and the
 * car button's shake. No player data is cached: each step reloads PlayerInfo from the save manager
 * and saves it back when it changes. Gold or chapter events and each successful upgrade run
 * InitData again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CFramework;
using System.Collections.Generic;

public class TapToStartPanel : UIObject {
    public TapToStartPanelCom m_panel;  //面板脚本组件

    private int maxLevel;
    /// <summary>
    /// Tab shown now. It starts as the enum's default value, which is the tab Init draws first, and
    /// both upgrade handlers act on whatever it holds when they run.
    /// </summary>
    private eAttribute currentAttribute;

    /// <summary>
    /// Creates coin UI objects for ReciveCoin under the panel's parent.
    /// </summary>
    private CoinFactory coinFactory;
    /// <summary>
    /// Target that ReciveCoin flies coins to, found by tag in Init.
    /// </summary>
    private Transform coinDes;
    /// <summary>
    /// Gate for the ad upgrade button. It is false while Init draws the first tab and set true at
    /// the end of Init. OnClickAdUpgrade sets it back to false, after which only the gold button is
    /// shown for the rest of this panel's life.
    /// </summary>
    private bool canShowAdButton = false;
    private bool rightSelect = false;
    /// <summary>
    /// The one tab value, 0 to 3, that may show the ad upgrade button, drawn once per panel in
    /// Init.
    /// </summary>
    private int selectNum = 0;

    //创建时执行
    public override void Init() {
        base.Init();
        m_panel = m_go.GetComponent<TapToStartPanelCom>();

        coinFactory = new CoinFactory(m_panel.transform.parent, true);

        ShowBuyMoneyBtn();
      
        maxLevel = Mgr.protoMgr.GetData().m_LevelData.Count - 1;

        // Looks up the scene object tagged CoinDes. If no such object exists, reading .transform
        // here throws, so the tag must be present when the panel is created.
        coinDes = GameObject.FindGameObjectWithTag("CoinDes").transform;
        InitEvent();
        InitData();

        // Set only after InitData, so the first draw always shows the gold upgrade button; later
        // redraws may swap in the ad button.
        canShowAdButton = true;

        // Random.Range with ints excludes the upper bound, so this picks 0, 1, 2 or 3;
        // ShowUpgradeBtn compares it with the tab's enum value cast to int.
        selectNum = UnityEngine.Random.Range(0, 4);
    }

    /// <summary>
    /// Decides whether the buy-money ad button shows. It is hidden first and stays hidden unless a
    /// rewarded ad is ready and ads are on. From level 3, the first time it appears is recorded in
    /// the save. After that it appears whenever playTime is a multiple of 6: shown at 12 or 18,
    /// hidden at 13, and a playTime of 0 also passes.
    /// </summary>
    private void ShowBuyMoneyBtn()
    {
        Button btn = m_panel.BuyMoneyBtn;
        btn.gameObject.SetActive(false);

        PlayerInfo info = Mgr.saveMgr.Load<PlayerInfo>();
        if (!ADManager.inst.IsRewardADReady("REWARDED_AD_UNIT_ID") || !AppStatic.hasAd)
            return;
        if (info.currentLevel >= 3 && !info.finishShowBuyMoney)
        {
            AnalyticsManager.inst.SetEvent("BuyMoneyAdJudgeClick");

            // Saved before the button appears, so this first-time path runs once per save even if
            // the panel closes before the tween ends.
            info.finishShowBuyMoney = true;
            Mgr.saveMgr.Save<PlayerInfo>(info);
            // The button moves to a fixed local position over 0.1 s and is only activated in the
            // tween's completion. Every DOTweenAnimation on the button itself is then played.
            var tween = btn.transform.DOLocalMove(new Vector3(-261, -505), 0.1f);
            tween.onComplete += () => {
                btn.gameObject.SetActive(true);
                DOTweenAnimation[] tweens = btn.GetComponents<DOTweenAnimation>();
                for (int i = 0; i < tweens.Length; i++)
                {
                    tweens[i].DOPlay();
                }
            };
        }
        else if (info.currentLevel >= 3 && info.playTime % 6 == 0)
        {
            btn.gameObject.SetActive(true);
            // Starts at zero scale, then restarts the first DOTweenAnimation found on the button
            // or its children; GetComponentInChildren includes the object itself.
            btn.transform.localScale = Vector3.zero;
            DOTweenAnimation tween = btn.transform.GetComponentInChildren<DOTweenAnimation>();
            tween.DORestart(false);
        }
        else
            btn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Redraws the current tab, the header values and the car button shake from freshly loaded save
    /// data.
    /// </summary>
    private void InitData() {
        SelectTab(currentAttribute);
        ShowInfoTab();
        CheckGoldToShakeCarBtn();
    }

    private void ShowInfoTab() {
        PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();

        m_panel.MoneyLbTxt.text = StringUtils.GetNumStr(playerInfo.gold);
        m_panel.LevelLbTxt.text = playerInfo.currentLevel.ToString();

        // The money area is shown only when AppStatic.hasMoneyBall is set, but its label is
        // updated either way.
        m_panel.moneyArea.SetActive(AppStatic.hasMoneyBall);
        // Money is shown with one decimal, e.g. 12.345 becomes "12.3".
        m_panel.moneyLb.text = playerInfo.money.ToString("0.0");
    }
    
    /// <summary>
    /// Makes t the current tab and fills the shared info box (title, value text, price and colours)
    /// from that attribute's level. Every call, including each InitData redraw, adds one to
    /// clickButtonTime and saves it. A value outside the four cases leaves empty texts, white
    /// colours and an interactable gold button.
    /// </summary>
    private void SelectTab(eAttribute t) {
        currentAttribute = t;

        PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
        playerInfo.clickButtonTime++;
        Mgr.saveMgr.Save<PlayerInfo>(playerInfo);

        Color button_col = Color.white;
        Color background_col = Color.white;
        string title_txt = string.Empty;
        string detail_txt = string.Empty;
        string upgrade_price_txt = string.Empty;

        bool button_interactable = true;
        bool upComplete = false;

        switch (t) {
            case eAttribute.Damage: {
                    // Each case reuses its tab button's colour for ColorBGImg and sets its own
                    // BGImg tint.
                    button_col = m_panel.DamLevelUpBtn.image.color;
                    background_col = new Color(1, 0.8784f, 0.8f);
                    title_txt = Mgr.localizationMgr.GetStr("Fire");
                    // The damage multiplier is shown as a whole percent, e.g. 1.25 becomes "125%".
                    detail_txt = (playerInfo.damageLvl.GetBulletDamage() * 100).ToString("0") + "%";
                    upgrade_price_txt = StringUtils.GetNumStr(playerInfo.damageLvl.GetLevelGold());

                    button_interactable = playerInfo.gold >= playerInfo.damageLvl.GetLevelGold();
                    // A level counts as complete from the last index of the level table. With 50
                    // entries, level 49 and above disables the gold upgrade.
                    upComplete = playerInfo.damageLvl >= Mgr.protoMgr.GetData().m_LevelData.Count - 1;

                }
                break;
            case eAttribute.Speed: {
                    button_col = m_panel.SpdLevelUpBtn.image.color;
                    background_col = new Color(1, 0.90588f, 0.8f);
                    title_txt = Mgr.localizationMgr.GetStr("Speed");
                    // Speed is shown as a plain number rather than a percent.
                    detail_txt = StringUtils.GetNumStr(playerInfo.speedLvl.GetBulletSpeed());
                    upgrade_price_txt = StringUtils.GetNumStr(playerInfo.speedLvl.GetLevelGold());

                    button_interactable = playerInfo.gold >= playerInfo.speedLvl.GetLevelGold();
                    upComplete = playerInfo.speedLvl >= Mgr.protoMgr.GetData().m_LevelData.Count - 1;

                }
                break;
            case eAttribute.Reward: {
                    button_col = m_panel.CoinLevelUpBtn.image.color;
                    background_col = new Color(0.98f, 0.92f, 0.7843f);
                    title_txt = Mgr.localizationMgr.GetStr("Reward");
                    detail_txt = (playerInfo.rewardLvl.GetReward() * 100).ToString("0") + "%";
                    upgrade_price_txt = StringUtils.GetNumStr(playerInfo.rewardLvl.GetLevelGold());

                    button_interactable = playerInfo.gold >= playerInfo.rewardLvl.GetLevelGold();
                    upComplete = playerInfo.rewardLvl >= Mgr.protoMgr.GetData().m_LevelData.Count - 1;

                }
                break;
            case eAttribute.Offline: {
                    button_col = m_panel.OffLineLevelUpBtn.image.color;
                    background_col = new Color(0.83f, 0.8863f, 0.88f);
                    title_txt = Mgr.localizationMgr.GetStr("Offline");
                    detail_txt = (playerInfo.offlineLvl.GetOffline() * 100).ToString("0") + "%";
                    upgrade_price_txt = StringUtils.GetNumStr(playerInfo.offlineLvl.GetLevelGold());

                    button_interactable = playerInfo.gold >= playerInfo.offlineLvl.GetLevelGold();
                    upComplete = playerInfo.offlineLvl >= Mgr.protoMgr.GetData().m_LevelData.Count - 1;

                }
                break;
            default:
                break;
        }
        //是否可点击升级按钮
        m_panel.UpgradeBtn.interactable = button_interactable && !upComplete;

        m_panel.InfoTitleTxt.text = title_txt;
        m_panel.DetailTxt.text = detail_txt;
        m_panel.UpgradePriceLbTxt.text = upgrade_price_txt;
        m_panel.BGImg.color = background_col;
        m_panel.ColorBGImg.color = button_col;

        // ShowUpgradeBtn receives the same upComplete, so a finished tab never shows the ad
        // button.
        ShowUpgradeBtn(t, upComplete);
    }

    /// <summary>
    /// Only one tab per session swaps the gold button for the ad button, and only while an ad is
    /// ready, no ad upgrade has been tried yet and the tab is below the last level.
    /// </summary>
    private void ShowUpgradeBtn(eAttribute t, bool upComplete)
    {
        PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
        // If any condition fails, the panel falls back to the gold button. The analytics event
        // fires each time the ad button is chosen, so every redraw of the matching tab logs it
        // again.
        if (!ADManager.inst.IsRewardADReady("REWARDED_AD_UNIT_ID") || !AppStatic.hasAd || !canShowAdButton || (int)t != this.selectNum || upComplete)
        {
            m_panel.UpgradeBtn.gameObject.SetActive(true);
            m_panel.AdUpgradeBtn.gameObject.SetActive(false);
        }
        else
        {
            AnalyticsManager.inst.SetEvent("UpgradeAdJudgeClick");
            m_panel.UpgradeBtn.gameObject.SetActive(false);
            m_panel.AdUpgradeBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Uses up this panel's one ad-button chance before the ad plays. If the ad reports success,
    /// the current tab's level rises by one with no gold charged, the save is written, and InitData
    /// redraws, which now shows the gold button. If it reports failure, only TimeUtils.ResumeGame
    /// is called and nothing is saved.
    /// </summary>
    private void OnClickAdUpgrade()
    {
        canShowAdButton = false;
        ADManager.inst.ShowRewardVideoAD("REWARDED_AD_UNIT_ID", (flag) => {
            if (flag)
            {
                AnalyticsManager.inst.SetEvent("UpgradeAdShow");
                PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();

                m_panel.UpgradeBtn.gameObject.SetActive(true);
                m_panel.AdUpgradeBtn.gameObject.SetActive(false);

                // currentAttribute is read when the callback runs, not when the button was tapped.
                switch (currentAttribute)
                {
                    case eAttribute.Damage:
                        playerInfo.damageLvl++;
                        break;
                    case eAttribute.Offline:
                        playerInfo.offlineLvl++;
                        break;
                    case eAttribute.Reward:
                        playerInfo.rewardLvl++;
                        break;
                    case eAttribute.Speed:
                        playerInfo.speedLvl++;
                        break;
                }

                Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
                InitData();
            }
            else
                TimeUtils.ResumeGame();
        });
    }

    //添加监听
    void InitEvent() {
        // Registered once from Init; Close removes the two dispatcher listeners and the button
        // listeners it names.
        EvtDispatcher.AddListener(Events.OnGoldChange, OnGoldChange);
        EvtDispatcher.AddListener(Events.OnChapterChange, OnChapterChange);
        m_panel.drawBtn.onClick.AddListener(OnDraw);
        m_panel.TapBtn.onClick.AddListener(OnClickStart);
        m_panel.BuyCarBtn.onClick.AddListener(OnBuyCar);
        m_panel.SpdLevelUpBtn.onClick.AddListener(OnClickSpd);
        m_panel.DamLevelUpBtn.onClick.AddListener(OnClickDam);
        m_panel.CoinLevelUpBtn.onClick.AddListener(OnClickReward);
        m_panel.OffLineLevelUpBtn.onClick.AddListener(OnClickOffline);
        m_panel.UpgradeBtn.onClick.AddListener(OnClickUpgrade);
        m_panel.AdUpgradeBtn.onClick.AddListener(OnClickAdUpgrade);
        m_panel.SoundBtn.onClick.AddListener(OnClickSound);
        m_panel.NoSoundBtn.onClick.AddListener(OnClickNoSound);
        m_panel.VibrateBtn.onClick.AddListener(OnClickVibrate);
        m_panel.NoVibrateBtn.onClick.AddListener(OnClickNoVibrate);
        m_panel.freeBtn.onClick.AddListener(OnClickWatchVideoFree);
        m_panel.BuyMoneyBtn.onClick.AddListener(OnClickBuyMoneyBtn);
    }

    /// <summary>
    /// Spawns 10 coins below 500 gold, 20 from 500 to 1999 and 30 from 2000 up. The coins burst
    /// from start and fly to the CoinDes object. The gold is added only in the completion callback,
    /// so the total changes when the coins arrive, not when this is called.
    /// </summary>
    private void ReciveCoin(Transform start, int money)
    {
        int num = 0;
        if (money < 500)
            num = 10;
        else if (money < 2000)
            num = 20;
        else
            num = 30;
        var coins = coinFactory.CreateUI(start.position, m_panel.transform.parent, num);
        CoinEffCom.BoomAndFlyTo(coins, coinDes.position, 200, 50, () =>
        {
            PlayerInfo.IncreaseGold(money);
        });
    }

    private void OnClickBuyMoneyBtn()
    {
        // Disabled before the ad so a second tap cannot start another ad; nothing in this class
        // makes it interactable again.
        m_panel.BuyMoneyBtn.interactable = false;
        ADManager.inst.ShowRewardVideoAD("REWARDED_AD_UNIT_ID", (flag) => {
            if (flag)
            {
                AnalyticsManager.inst.SetEvent("BuyMoneyAdShow");
                // 看完广告的奖励
                Debug.Log("Add Coins by watching video");
                PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();

                // The reward is based on the lowest of the four attribute levels. For example,
                // damage 5, offline 3, reward 7 and speed 4 give 3, and the gold cost of level 3
                // is used.
                int offlineLvl = player.offlineLvl > player.damageLvl ? player.damageLvl : player.offlineLvl;
                offlineLvl = player.rewardLvl > offlineLvl ? offlineLvl : player.rewardLvl;
                offlineLvl = player.speedLvl > offlineLvl ? offlineLvl : player.speedLvl;
                int randomGold = offlineLvl.GetLevelGold();
                // Clamped to 100–2000, so ReciveCoin spawns 10 or 20 coins, or 30 only at exactly
                // 2000.
                randomGold = Mathf.Clamp(randomGold, 100, 2000);
                ReciveCoin(m_panel.BuyMoneyBtn.transform, randomGold);
            }
            else
                TimeUtils.ResumeGame();
        });
    }

    /// <summary>
    /// The sound and vibrate pairs each keep one of two buttons visible. Tapping the visible one
    /// shows its partner and flips the matching setting.
    /// </summary>
    public void OnClickSound() {
        m_panel.SoundBtn.gameObject.SetActive(false);
        m_panel.NoSoundBtn.gameObject.SetActive(true);
        Mgr.audioMgr.SetEnable(false);
    }

    public void OnClickNoSound() {
        m_panel.NoSoundBtn.gameObject.SetActive(false);
        m_panel.SoundBtn.gameObject.SetActive(true);
        Mgr.audioMgr.SetEnable(true);
    }

    public void OnClickVibrate() {
        m_panel.VibrateBtn.gameObject.SetActive(false);
        m_panel.NoVibrateBtn.gameObject.SetActive(true);

        // 设置震动开关
        AppStatic.playVibrate = false;
    }

    public void OnClickNoVibrate() {
        m_panel.VibrateBtn.gameObject.SetActive(true);
        m_panel.NoVibrateBtn.gameObject.SetActive(false);

        // 设置震动开关
        AppStatic.playVibrate = true;
    }

    private void OnClickWatchVideoFree() {
    }

    //点击速度Tab
    private void OnClickSpd() {
        SelectTab(eAttribute.Speed);
    }

    //点击伤害Tab
    private void OnClickDam() {
        SelectTab(eAttribute.Damage);
    }

    //点击收益Tab
    private void OnClickReward() {
        SelectTab(eAttribute.Reward);
    }

    //点击离线收益Tab
    private void OnClickOffline() {
        SelectTab(eAttribute.Offline);
    }

    //选中某个Tab后，点击升级按钮时对数据的操作
    private void OnClickUpgrade() {
        // Reloads the save rather than relying on UpgradeBtn.interactable, and re-checks the gold
        // price before calling the PlayerInfo buy method. InitData redraws only when that method
        // returns true.
        PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();

        bool isBuyLevel = false;
        switch (currentAttribute) {
            case eAttribute.Damage:
                if (playerInfo.gold >= playerInfo.damageLvl.GetLevelGold())
                    isBuyLevel = PlayerInfo.BuyDamLevel();
                break;
            case eAttribute.Speed:
                if (playerInfo.gold >= playerInfo.speedLvl.GetLevelGold())
                    isBuyLevel = PlayerInfo.BuySpdLevel();
                break;
            case eAttribute.Reward:
                if (playerInfo.gold >= playerInfo.rewardLvl.GetLevelGold())
                    isBuyLevel = PlayerInfo.BuyRewardLevel();
                break;
            case eAttribute.Offline:
                if (playerInfo.gold >= playerInfo.offlineLvl.GetLevelGold())
                    isBuyLevel = PlayerInfo.BuyOfflineLevel();
                break;
            default:
                break;
        }
        if (isBuyLevel) InitData();
    }

    void OnDraw()
    {
        Mgr.uiMgr.Add<DrawPanel>();
    }

    //点击开始按钮
    void OnClickStart() {
        // Does nothing unless onClickStartCallback has been assigned.
        onClickStartCallback?.Invoke();
    }

    /// <summary>
    /// Assigned from outside this class and invoked with no arguments by OnClickStart.
    /// </summary>
    public System.Action onClickStartCallback;

    void OnGoldChange(object[] args) {
        InitData();
        CheckGoldToShakeCarBtn();
    }

    /// <summary>
    /// Plays the car-shop button's DOTweenAnimations when at least one car not in unlockCars costs
    /// strictly less than the current gold; a price equal to the gold does not count. The button's
    /// rotation is reset to zero first on every check.
    /// </summary>
    private void CheckGoldToShakeCarBtn() {
        PlayerInfo p = Mgr.saveMgr.Load<PlayerInfo>();
        List<int> onwedCars = p.unlockCars;
        bool needShake = false;
        Mgr.protoMgr.GetData().m_CarData.ForEach(d => {
            if (!onwedCars.Contains(d.Id) && d.Id.GetCarGold() < p.gold) {
                needShake = true;
            }
        });
        m_panel.BuyCarBtn.transform.localRotation = Quaternion.Euler(Vector3.zero);
        if (needShake) {
            DOTweenAnimation[] tweens = m_panel.BuyCarBtn.GetComponentsInChildren<DOTweenAnimation>();
            for (int i = 0; i < tweens.Length; i++) {
                tweens[i].DOPlay();
            }
        }
    }

    void OnChapterChange(object[] args) {
        InitData();
    }

    void OnBuyCar() {
        Mgr.uiMgr.Add<CarShopPanel>();
    }

    //移除监听
    public override void Close() {
        // Unregisters the handlers added in InitEvent before the base class closes the panel.
        EvtDispatcher.RemoveListener(Events.OnGoldChange, OnGoldChange);
        EvtDispatcher.RemoveListener(Events.OnChapterChange, OnChapterChange);
        m_panel.TapBtn.onClick.RemoveListener(OnClickStart);
        m_panel.BuyCarBtn.onClick.RemoveListener(OnBuyCar);
        m_panel.SpdLevelUpBtn.onClick.RemoveListener(OnClickSpd);
        m_panel.DamLevelUpBtn.onClick.RemoveListener(OnClickDam);
        m_panel.CoinLevelUpBtn.onClick.RemoveListener(OnClickReward);
        m_panel.OffLineLevelUpBtn.onClick.RemoveListener(OnClickOffline);
        m_panel.UpgradeBtn.onClick.RemoveListener(OnClickUpgrade);
        m_panel.SoundBtn.onClick.RemoveListener(OnClickSound);
        m_panel.NoSoundBtn.onClick.RemoveListener(OnClickNoSound);
        m_panel.VibrateBtn.onClick.RemoveListener(OnClickVibrate);
        m_panel.NoVibrateBtn.onClick.RemoveListener(OnClickNoVibrate);
        m_panel.freeBtn.onClick.RemoveListener(OnClickWatchVideoFree);
        base.Close();
    }
}
