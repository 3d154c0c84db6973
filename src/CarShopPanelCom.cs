/*
 * Looks up the car shop's widgets by fixed child paths when the component wakes, so CarShopPanel
 * can read them as fields. A renamed or missing child makes Find return null, and the GetComponent
 * call on it then throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarShopPanelCom : MonoBehaviour
{
    public Image BGImg;
    public Button BuyBtn;
    public Button PreBtn;
    public Button NextBtn;
    public Button CancelBtn;

    public Text CarGoldLbTxt;
    public Text CancelBtnTxt;

    public Image CoinImg;

    public Transform CarRoot;
    public Transform PreCarRoot;
    public Transform NextCarRoot;

    public ScrollRect carBar;
    public Transform carMiddlePos;
    public Transform carBottomImg;

    void Awake()
    {
        BGImg = transform.Find("BG").GetComponent<Image>();

        BuyBtn = transform.Find("BuyBtn").GetComponent<Button>();
        PreBtn = transform.Find("PreBtn").GetComponent<Button>();
        NextBtn = transform.Find("NextBtn").GetComponent<Button>();
        CancelBtn = transform.Find("CancelBtn").GetComponent<Button>();
        CancelBtnTxt = transform.Find("CancelBtn/CancelBtnTxt").GetComponent<Text>();

        CarGoldLbTxt = transform.Find("BuyBtn/CarGoldLb").GetComponent<Text>();
        CoinImg = transform.Find("BuyBtn/CoinImg").GetComponent<Image>();

        // CarRoot is the slot template inside the scroll content that CarShopPanel clones for each
        // car. carMiddlePos below is a separate "CarRoot" object at the panel root, used as the
        // centre position.
        CarRoot = transform.Find("CarBar/Viewport/Content/CarImg");
        carBottomImg = transform.Find("CarBar/Viewport/Content/CarImg/CarBottomImg");
        PreCarRoot = transform.Find("PreCarRoot");
        NextCarRoot = transform.Find("NextCarRoot");

        carBar = transform.Find("CarBar").GetComponent<ScrollRect>();
        carMiddlePos = transform.Find("CarRoot");
    }


}
