/*
 * Binds the chapter reward widgets by fixed child paths when the component wakes. This gives
 * ChapterRewardPanel typed fields for the buttons, level labels, progress bar, roll label, gold
 * label and failure area. A missing path makes Find return null, and the GetComponent call on it
 * then throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterRewardPanelCom : MonoBehaviour
{
    public Image BGImg;
    public Image BG2Img;
    public Button CollectBtn;
    public Button WatchVideoBtn;
    public Text RewardTitleLbTxt;
    public Image CurrentLvlImg;
    public Image NextLvlImg;
    public Text RewardNumTxt;
    public Image FGImg;
    public Text CurrentLvlTxt;
    public Text NextLvlTxt;
    public Text TextNumTxt;
    public UGUIProgressBarCom ProgressBar;
    public RollNumCom RollNumLb;
    public Text GoldTxtLb;
    public Text Complete;
    public Transform FailedArea;
    void Awake()
    {
        BGImg = transform.Find("BG").GetComponent<Image>();
        CollectBtn = transform.Find("BG/CollectBtn").GetComponent<Button>();
        WatchVideoBtn = transform.Find("BG/WatchVideoBtn").GetComponent<Button>();
        RewardTitleLbTxt = transform.Find("BG/RewardTitleLb").GetComponent<Text>();
        CurrentLvlImg = transform.Find("BG/GameProgress/CurrentLvl").GetComponent<Image>();
        NextLvlImg = transform.Find("BG/GameProgress/NextLvl").GetComponent<Image>();
        RewardNumTxt = transform.Find("BG/Image/RewardNumTxt").GetComponent<Text>();
        FGImg = transform.Find("BG/GameProgress/ProgressBar/FG").GetComponent<Image>();
        CurrentLvlTxt = transform.Find("BG/GameProgress/CurrentLvl/FG/CurrentLvlTxt").GetComponent<Text>();
        NextLvlTxt = transform.Find("BG/GameProgress/NextLvl/FG/NextLvlTxt").GetComponent<Text>();
        // TextNumTxt and RollNumLb both sit under the video button's Reward child, the object
        // ChapterRewardPanel drives through RollNumLb.
        TextNumTxt = transform.Find("BG/WatchVideoBtn/Reward/BGImg/TextShadow/TextNum").GetComponent<Text>();

        ProgressBar = transform.Find("BG/GameProgress/ProgressBar").GetComponent<UGUIProgressBarCom>();
        RollNumLb = transform.Find("BG/WatchVideoBtn/Reward").GetComponent<RollNumCom>();

        // The gold label sits outside BG, in MoneyBar, so it is found from the panel root.
        GoldTxtLb = transform.Find("MoneyBar/MoneyArea/MoneyLb").GetComponent<Text>();

        Complete = transform.Find("BG/FailedArea/Complete").GetComponent<Text>();
        FailedArea = transform.Find("BG/FailedArea");
    }
}
