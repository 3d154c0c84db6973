/*
 * Runs a five-star rating prompt behind a mask. Each star button lights itself and every star
 * before it, and the fifth star also opens the app's store page and closes the panel.
 */
using CFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EvaluationPanel : UIObject
{
    public EvaluationPanelCom m_panel;
    private Color initColor;
    public override void Init()
    {
        base.Init();
        Mgr.uiMgr.AddMask(this);
        m_panel = m_go.GetComponent<EvaluationPanelCom>();
        AddListener();
        // The first star's starting colour is kept so LightUp can return unlit stars to it.
        initColor = m_panel.StarList[0].image.color;
    }

    void AddListener()
    {
        m_panel.CloseBtn.onClick.AddListener(ClosePanel);
        // With fewer than five stars, an error is logged and the stars get no handlers; the close
        // button is wired first, so it still works.
        if (m_panel.StarList.Length < 5)
        {
            Debug.LogError("Wrong Star Num");
            return;
        }
        m_panel.StarList[0].onClick.AddListener(OnClickStart1);
        m_panel.StarList[1].onClick.AddListener(OnClickStart2);
        m_panel.StarList[2].onClick.AddListener(OnClickStart3);
        m_panel.StarList[3].onClick.AddListener(OnClickStart4);
        m_panel.StarList[4].onClick.AddListener(OnClickStart5);
    }

    void OnClickStart1()
    {
        LightUp(0);
    }


    void OnClickStart2()
    {
        LightUp(1);
    }

    void OnClickStart3()
    {
        LightUp(2);
    }

    void OnClickStart4()
    {
        LightUp(3);
    }

    void OnClickStart5()
    {
        LightUp(4);
        JumpToMarket();
    }

    void LightUp(int num)
    {
        for (int i = 0; i < m_panel.StarList.Length; i++)
        {
            // Stars up to and including num turn white and get a punch-scale tween, and the rest
            // go back to initColor. For example, LightUp(2) lights stars 0 to 2 and resets stars 3
            // and 4.
            if (i <= num)
            {
                m_panel.StarList[i].image.color = Color.white;
                m_panel.StarList[i].transform.DOPunchScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f, 10, 1);
            }
            else
            {
                m_panel.StarList[i].image.color = initColor;
            }
        }
    }


    void JumpToMarket()
    {
        // The store address is built from the running app's identifier.
        string url = "market://details?id=" + Application.identifier;
        Debug.Log(url);
        Application.OpenURL(url);
        ClosePanel();
    }

    void ClosePanel()
    {
        Mgr.uiMgr.Close<EvaluationPanel>(false);
    }

    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);
        base.Close();
    }
}
