/*
 * Revive offer with a five-second countdown timed in unscaled time. Init registers a per-frame
 * update. On timeout or a failed ad, the panel closes, the chapter ends without success and the
 * game resumes. A successful ad closes the panel and revives the chapter instead. SetChapter must
 * run before the countdown ends, because the update uses chapterCom.
 */
using System.Collections.Generic;
using CFramework;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class GameRebornPanel : UIObject
{
    public GameRebornPanelCom m_panel;
    float startTime;
    public ChapterCom chapterCom;
    float sumSec = 5;

    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<GameRebornPanelCom>();
        // Time.unscaledTime ignores Time.timeScale, so the countdown runs even while time is
        // paused.
        startTime = Time.unscaledTime;
        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);

        m_panel.VideoBtn.onClick.AddListener(OnClickRebornBtn);
        Mgr.uiMgr.AddMask(this);
    }

    public void SetChapter(ChapterCom c){
        chapterCom = c;
        chapterCom.carCom.Enable(false);
    }

    void OnUpdate()
    {
        // Remaining time is 5 minus the elapsed time: after 2.3 s, 2.7 remains and the label shows
        // "3".
        if(sumSec - (Time.unscaledTime - startTime) <= 0)
        {
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
            Mgr.uiMgr.Close<GameRebornPanel>(false);
            chapterCom.End(false);
            TimeUtils.ResumeGame();
        }
        else 
        {
            m_panel.VideoRebornLbTxt.text = (sumSec - (Time.unscaledTime - startTime)).ToString("0");
        }
    }
    private void OnClickRebornBtn()
	{
        // Stops the countdown first, so a timeout can't end the chapter while the ad plays.
        SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        ADManager.inst.ShowRewardVideoAD("YOUR_REWARDED_AD_UNIT_ID", (flag)=>{
			if(flag){
                AnalyticsManager.inst.SetEvent("RebornAdShow");
                Mgr.uiMgr.Close<GameRebornPanel>(false);
                chapterCom.Reborn();
			}else{
                SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
                Mgr.uiMgr.Close<GameRebornPanel>(false);
                chapterCom.End(false);
                TimeUtils.ResumeGame();
            }
        });
	}

    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);
        TimeUtils.ResumeGame();
        m_panel.VideoBtn.onClick.RemoveListener(OnClickRebornBtn);
        // Close can run when SupportBehavior.inst is null; the removal is skipped then.
        if(SupportBehavior.inst != null){
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        }
        base.Close();
    }  
}
