/*
 * Shows the player's money behind a mask and lets them submit two input fields to
 * MoneyManager.DrawMoney. Below 10 money, the inputs and the submit button are disabled and a
 * warning is shown. Otherwise the inputs are enabled, and only then is the submit handler
 * attached.
 */
using CFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DrawPanel : UIObject
{
    public DrawPanelCom m_panel;
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<DrawPanelCom>();
        Mgr.uiMgr.AddMask(this);

        InitEvent();
    }

    void InitEvent()
    {
        m_panel.CloseBtn.onClick.AddListener(OnClickClose);

        PlayerInfo p = Mgr.saveMgr.Load<PlayerInfo>();
        m_panel.MoneyLbTxt.text = p.money.ToString();

        // At exactly 10 the else branch runs, so 10 is the lowest amount that enables the form.
        if (p.money < 10f)
        {
            m_panel.MailInputInpt.interactable = false;
            m_panel.PayPalInputInpt.interactable = false;
            m_panel.WarnningLbTxt.gameObject.SetActive(true);
            m_panel.PayPalBtn.interactable = false;
        }
        else
        {
            m_panel.MailInputInpt.interactable = true;
            m_panel.PayPalInputInpt.interactable = true;
            m_panel.WarnningLbTxt.gameObject.SetActive(false);

            m_panel.PayPalBtn.onClick.AddListener(OnClickDraw);
        }
    }

    void OnClickDraw()
    {
        MoneyManager.inst.DrawMoney(m_panel.MailInputInpt.text, m_panel.PayPalInputInpt.text);
    }

    void OnClickClose()
    {
        Mgr.uiMgr.Close<DrawPanel>(false);
        Mgr.uiMgr.CloseMask(this);
    }

    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);
        base.Close();
    }
}
