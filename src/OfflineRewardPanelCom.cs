/*
 * Finds every child part in Awake by fixed paths under BG and MoneyBar. A renamed or moved child
 * makes the lookup throw.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>离线时长奖励面板 </summary>
public class OfflineRewardPanelCom : MonoBehaviour
{
    public Image BGImg;
    public Text TitleLbTxt;
    public Button CollectBtn;
    public Button WatchVideoBtn;
    public Text RewardTitleLbTxt;
    public Text RewardNumTxt;
    public Transform RewardImage;
    public Text MoneyLb;
    public Transform MoneyBar;

    void Awake()
    {
        BGImg = transform.Find("BG").GetComponent<Image>();
        TitleLbTxt = transform.Find("BG/TitleLb").GetComponent<Text>();
        CollectBtn = transform.Find("BG/CollectBtn").GetComponent<Button>();
        WatchVideoBtn = transform.Find("BG/WatchVideoBtn").GetComponent<Button>();
        RewardTitleLbTxt = transform.Find("BG/RewardTitleLb").GetComponent<Text>();
        RewardNumTxt = transform.Find("BG/RewardNum/RewardNumTxt").GetComponent<Text>();
        // RewardImage and MoneyBar are kept as Transforms. RewardImage is the fallback coin
        // target, and MoneyBar is hidden when several CoinDes objects exist.
        RewardImage = transform.Find("BG/RewardNum/RewardImg");
        MoneyLb = transform.Find("MoneyBar/MoneyArea/MoneyLb").GetComponent<Text>();
        MoneyBar = transform.Find("MoneyBar");
    }
}
