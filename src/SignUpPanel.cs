/*
 * Daily sign-in panel. Init finds the panel view, picks where reward coins fly, highlights and
 * enables today's day button, and wires the buttons. Claiming marks the day signed, reads the
 * reward from the button's label and flies coins to the destination. When they land it credits the
 * gold, closes the panel and switches to the game scene. Closing without claiming clears the
 * static canSignUp flag and goes straight to the game scene.
 */
using System.Collections.Generic;
using CFramework;
using UnityEngine;
using UnityEngine.UI;

public class SignUpPanel : UIObject
{
    public SignUpPanelCom m_panel;
    public Button signUpBtn;
    private CoinFactory coinFactory;
    private Transform coinDes;
    public static bool canSignUp = true;

    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<SignUpPanelCom>();
        coinFactory = new CoinFactory(m_panel.transform.parent, true);
        // The coin target is the single CoinDes-tagged object, or the panel's own reward image
        // when none exist; with several, the first is used and the panel's money bar is hidden.
        GameObject[] arr = GameObject.FindGameObjectsWithTag("CoinDes");
        if (arr.Length == 1)
        {
            coinDes = arr[0].transform;
        }
        else if(arr.Length == 0)
        {
            coinDes = m_panel.RewardImage;
        }
        else if (arr.Length > 1)
        {
            coinDes = arr[0].transform;
            m_panel.MoneyBar.gameObject.SetActive(false);
        }
        // InitSignUp must run before InitListener, since it chooses the signUpBtn that the
        // listener is attached to.
        InitSignUp();
        InitListener();
    }

    public override void Close()
    {
        base.Close();
        signUpBtn.onClick.RemoveListener(OnClickSignUpBtn);
        m_panel.CloseBtn.onClick.RemoveListener(OnCloseBtn);
    }

    public void InitSignUp()
    {
        PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
        m_panel.MoneyLb.text = StringUtils.GetNumStr(playerInfo.gold);
        // Signed days plus one is today's slot, e.g. 2 days signed opens Day3; values outside 1..7
        // only log an error and leave signUpBtn as it was.
        switch (SignupUtils.GetSignupDays() + 1)
        {
            case 1:
                m_panel.Day1Btn.GetComponent<Image>().overrideSprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, "sign_in_orangebg");
                m_panel.Day1Btn.interactable = true;
                signUpBtn = m_panel.Day1Btn;
                break;
            case 2:
                m_panel.Day2Btn.GetComponent<Image>().overrideSprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, "sign_in_orangebg");
                m_panel.Day2Btn.interactable = true;
                signUpBtn = m_panel.Day2Btn;
                break;
            case 3:
                m_panel.Day3Btn.GetComponent<Image>().overrideSprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, "sign_in_orangebg");
                m_panel.Day3Btn.interactable = true;
                signUpBtn = m_panel.Day3Btn;
                break;
            case 4:
                m_panel.Day4Btn.GetComponent<Image>().overrideSprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, "sign_in_orangebg");
                m_panel.Day4Btn.interactable = true;
                signUpBtn = m_panel.Day4Btn;
                break;
            case 5:
                m_panel.Day5Btn.GetComponent<Image>().overrideSprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, "sign_in_orangebg");
                m_panel.Day5Btn.interactable = true;
                signUpBtn = m_panel.Day5Btn;
                break;
            case 6:
                m_panel.Day6Btn.GetComponent<Image>().overrideSprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, "sign_in_orangebg");
                m_panel.Day6Btn.interactable = true;
                signUpBtn = m_panel.Day6Btn;
                break;
            case 7:
                m_panel.Day7Btn.GetComponent<Image>().overrideSprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, "sign_in_orangebg");
                m_panel.Day7Btn.interactable = true;
                signUpBtn = m_panel.Day7Btn;
                break;
            default:
                Debug.LogError("Wrong date");
                break;
        }
    }

    void InitListener()
    {
        signUpBtn.onClick.AddListener(OnClickSignUpBtn);
        m_panel.CloseBtn.onClick.AddListener(OnCloseBtn);
    }

    void OnCloseBtn()
    {
        SignUpPanel.canSignUp = false;
        Mgr.uiMgr.Close<SignUpPanel>();
        SceneStatic.ChangeGameScene();
    }

    void OnClickSignUpBtn()
    {
        signUpBtn.GetComponent<Image>().overrideSprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, "sign_in_orangebg");
        // The button is disabled at once so a second tap cannot claim again while the coins fly.
        signUpBtn.interactable = false;
        SignupUtils.Signup();
        Text text = signUpBtn.transform.Find("Num").GetComponent<Text>();
        // The reward is the integer shown in the button's Num label; int.Parse throws on any other
        // text.
        ReciveCoin(signUpBtn.transform, int.Parse(text.text));
    }

    void ReciveCoin(Transform start, int money)
    {
        int amount = 0;
        // The money value only sets how many coins animate: under 500 gives 10, under 2000 gives
        // 20, else 30, so 1500 gives 20; the full money value is credited either way.
        if (money < 500)
        {
            amount = 10;
        }
        else if (money < 2000)
        {
            amount = 20;
        }
        else
        {
            amount = 30;
        }
        List<GameObject> list = coinFactory.CreateUI(start.position, m_panel.transform.parent, amount);
        // Gold is credited only after the fly animation completes, and the panel close and scene
        // change follow there too.
        CoinEffCom.BoomAndFlyTo(list, coinDes.position, 200, 50, () =>
        {
            PlayerInfo.IncreaseGold(money);
            Mgr.uiMgr.Close<SignUpPanel>();
            SceneStatic.ChangeGameScene();
        });
    }
}
