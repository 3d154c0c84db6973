/*
 * View binder for the sign-in panel that fills its public references in Awake by fixed child
 * paths, replacing anything set in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SignUpPanelCom : MonoBehaviour
{
    public Image BgImg;
    public Image ViewportImg;
    public LayoutGroup ContentLygp;
    public Button Day1Btn;
    public Button Day2Btn;
    public Button Day3Btn;
    public Button Day4Btn;
    public Button Day5Btn;
    public Button Day6Btn;
    public Button Day7Btn;
    public Button CloseBtn;
    public Transform RewardImage;
    public Transform MoneyBar;
    public Text MoneyLb;
    void Awake()
    {
        // Every lookup path must match the prefab hierarchy; a missing child makes Find return
        // null and the GetComponent call then throws.
        BgImg = transform.Find("Bg").GetComponent<Image>();
        ViewportImg = transform.Find("Bg/Viewport").GetComponent<Image>();
        ContentLygp = transform.Find("Bg/Viewport/Content").GetComponent<LayoutGroup>();
        Day1Btn = transform.Find("Bg/Viewport/Content/Day1").GetComponent<Button>();
        Day2Btn = transform.Find("Bg/Viewport/Content/Day2").GetComponent<Button>();
        Day3Btn = transform.Find("Bg/Viewport/Content/Day3").GetComponent<Button>();
        Day4Btn = transform.Find("Bg/Viewport/Content/Day4").GetComponent<Button>();
        Day5Btn = transform.Find("Bg/Viewport/Content/Day5").GetComponent<Button>();
        Day6Btn = transform.Find("Bg/Viewport/Content/Day6").GetComponent<Button>();
        Day7Btn = transform.Find("Bg/Viewport/Content/Day7").GetComponent<Button>();
        // RewardImage is a bare Transform, which SignUpPanel uses as the coin destination when no
        // CoinDes object exists.
        RewardImage = transform.Find("MoneyBar/MoneyArea/MoneyText/MoneyText");
        MoneyBar = transform.Find("MoneyBar");
        // CloseBtn and MoneyBar sit directly under the panel root, outside Bg.
        CloseBtn = transform.Find("CloseBtn").GetComponent<Button>();
        MoneyLb = transform.Find("MoneyBar/MoneyArea/MoneyLb").GetComponent<Text>();
    }
}
