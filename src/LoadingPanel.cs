/*
 * Loading screen that only binds its LoadingPanelCom in Init and otherwise defers to UIObject.
 */
using CFramework;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class LoadingPanel : UIObject
{
    public LoadingPanelCom m_panel;

    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<LoadingPanelCom>();
    }
    public override void Close()
    {
        base.Close();
    }
}
