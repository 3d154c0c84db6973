/*
 * Holds references to the start-screen panel's controls, filled in Awake by transform.Find paths
 * relative to this object. TapToStartPanel reads these fields after getting this component in its
 * Init. Each path must match the child hierarchy exactly: if a child is renamed or moved, Find
 * returns null, the GetComponent call on that line throws, and later fields stay unset. Values
 * assigned in the Inspector are overwritten by these lookups.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapToStartPanelCom : MonoBehaviour {
    //对面板上物体进行赋值
    public Image MoneyBarImg;
    public Image TopBarImg;

    public Button TapBtn;
    public Button BuyMoneyBtn;
    public Button BuyCarBtn;
    public Button NoAdsBtn;
    public Button SoundBtn;
    public Button NoSoundBtn;
    public Button VibrateBtn;
    public Button NoVibrateBtn;
    public Button DamLevelUpBtn;
    public Button SpdLevelUpBtn;
    public Button CoinLevelUpBtn;
    public Button OffLineLevelUpBtn;

    public Text MoneyLbTxt;
    public Text LevelLbTxt;
    public Image CarImg;
    public Image NoADImg;
    public Image SoundImg;
    public Image VibrateImg;

    public Image DamGoldBGImg;
    public Image SpdGoldBGImg;

    public Image BGImg;
    public Image ColorBGImg;

    public Button UpgradeBtn;
    public Button AdUpgradeBtn;
    public Text InfoTitleTxt;
    public Text DetailTxt;
    public Text UpgradePriceLbTxt;

    public GameObject moneyArea;
    public Button drawBtn;
    public Text moneyLb;
    public Button freeBtn;

    private void Awake() {
        MoneyBarImg = transform.Find("MoneyBar").GetComponent<Image>();
        TopBarImg = transform.Find("TopBar").GetComponent<Image>();
        TapBtn = transform.Find("TapBtn").GetComponent<Button>();
        // The button sits in a child with the same name as its parent, BuyMoneyBtn/BuyMoneyBtn,
        // while MoneyLb below is a sibling under the outer object.
        BuyMoneyBtn = transform.Find("MoneyBar/BuyMoneyBtn/BuyMoneyBtn").GetComponent<Button>();
        BuyCarBtn = transform.Find("TopBar/BuyCarBtn").GetComponent<Button>();
        NoAdsBtn = transform.Find("TopBar/NoAdsBtn").GetComponent<Button>();
        SoundBtn = transform.Find("TopBar/SoundBtn").GetComponent<Button>();
        NoSoundBtn = transform.Find("TopBar/NoSoundBtn").GetComponent<Button>();
        VibrateBtn = transform.Find("TopBar/VibrateBtn").GetComponent<Button>();
        NoVibrateBtn = transform.Find("TopBar/NoVibrateBtn").GetComponent<Button>();
        DamLevelUpBtn = transform.Find("LevelUpBar/DamLevelUpBtn").GetComponent<Button>();
        SpdLevelUpBtn = transform.Find("LevelUpBar/SpdLevelUpBtn").GetComponent<Button>();
        CoinLevelUpBtn = transform.Find("LevelUpBar/CoinLevelUpBtn").GetComponent<Button>();
        OffLineLevelUpBtn = transform.Find("LevelUpBar/OffLineLevelUpBtn").GetComponent<Button>();

        // MoneyLbTxt shows gold; moneyLb further down shows the money value.
        MoneyLbTxt = transform.Find("MoneyBar/BuyMoneyBtn/MoneyLb").GetComponent<Text>();
        LevelLbTxt = transform.Find("MoneyBar/CurrentLvl/LevelLb").GetComponent<Text>();
        CarImg = transform.Find("TopBar/BuyCarBtn/CarImg").GetComponent<Image>();
        NoADImg = transform.Find("TopBar/NoAdsBtn/NoAD").GetComponent<Image>();
        SoundImg = transform.Find("TopBar/SoundBtn/SoundImg").GetComponent<Image>();
        VibrateImg = transform.Find("TopBar/VibrateBtn/VibrateImg").GetComponent<Image>();
        DamGoldBGImg = transform.Find("LevelUpBar/DamLevelUpBtn/DamGoldBG").GetComponent<Image>();
        SpdGoldBGImg = transform.Find("LevelUpBar/SpdLevelUpBtn/SpdGoldBG").GetComponent<Image>();

        // BG and ColorBG form the shared info box behind all four tabs, tinted per tab by
        // SelectTab.
        BGImg = transform.Find("LevelUpBar/BuyInfos/BG").GetComponent<Image>();
        ColorBGImg = transform.Find("LevelUpBar/BuyInfos/ColorBG").GetComponent<Image>();
        UpgradeBtn = transform.Find("LevelUpBar/BuyInfos/UpgradeBtn").GetComponent<Button>();
        AdUpgradeBtn = transform.Find("LevelUpBar/BuyInfos/AdUpgradeBtn").GetComponent<Button>();
        InfoTitleTxt = transform.Find("LevelUpBar/BuyInfos/InfoTitleTxt").GetComponent<Text>();
        DetailTxt = transform.Find("LevelUpBar/BuyInfos/DetailTxt").GetComponent<Text>();
        // The price text is nested inside UpgradeBtn, so it is hidden along with that button
        // whenever the ad upgrade button replaces it.
        UpgradePriceLbTxt = transform.Find("LevelUpBar/BuyInfos/UpgradeBtn/UpgradeTxt/UpgradePriceLbTxt").GetComponent<Text>();

        // The whole RealMoney object is toggled by TapToStartPanel, and its label and claim button
        // live inside it.
        moneyArea = transform.Find("MoneyBar/RealMoney").gameObject;
        moneyLb = transform.Find("MoneyBar/RealMoney/MoneyNum").GetComponent<Text>();
        drawBtn = transform.Find("MoneyBar/RealMoney/ClaimBtn").GetComponent<Button>();
        freeBtn = transform.Find("LevelUpBar/BuyInfos/FreeUpgradeBtn").GetComponent<Button>();
    }
}
