/*
 * Records login and logout times in the saved PlayerInfo as the app starts, gains or loses focus,
 * and quits. On login it offers an offline reward when the gap is at least 60 seconds. Each save
 * sets AppStatic.isFocusedGame, so a login is handled once per focus cycle, even though Start and
 * a focus event both call LoginGame.
 */
using System;
using UnityEngine;

public class OffLineTimeCounterCom : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        LoginGame();
    }

    void HandleOfflineReward()
    {
        PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
        // First play shows no reward, although the login time has already been saved.
        if (playerInfo.firstPlay)
        {
            return;
        }
        var timeOffline = GetOfflineTime();

        if (timeOffline.TotalSeconds >= 60)
        {
            if (Mgr.uiMgr.Get<OfflineRewardPanel>() != null)
            {
                // Any existing panel is closed first, so only the newly computed offline span is
                // shown.
                Mgr.uiMgr.Close<OfflineRewardPanel>(false);
            }

            var offlineRewardPanel = Mgr.uiMgr.Add<OfflineRewardPanel>();
            offlineRewardPanel.ShowReward(timeOffline);
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {

            var panel = Mgr.uiMgr.Get<OfflineRewardPanel>();
            if (panel != null)
            {
                // Panels hidden on focus loss are shown again here.
                panel.m_panel.gameObject.SetActive(true);
            }

            var panel2 = Mgr.uiMgr.Get<ChapterRewardPanel>();
            if (panel2 != null)
            {
                panel2.m_panel.gameObject.SetActive(true);
            }



            LoginGame();
        }
        else
        {

            var panel = Mgr.uiMgr.Get<OfflineRewardPanel>();
            if (panel != null)
            {
                panel.m_panel.gameObject.SetActive(false);
            }
            var panel2 = Mgr.uiMgr.Get<ChapterRewardPanel>();
            if (panel2 != null)
            {
                panel2.m_panel.gameObject.SetActive(false);
            }

            SaveLogoutTime();
        }
    }

    private void LoginGame()
    {

        if (!AppStatic.isFocusedGame)
        {
            // The login time must be saved before HandleOfflineReward, which measures from the
            // stored logout to this fresh login.
            SaveLoginTime();
            HandleOfflineReward();
        }

    }

    void OnApplicationQuit()
    {
        SaveLogoutTime();
        gameObject.SetActive(false);

        var panel = Mgr.uiMgr.Get<ChapterRewardPanel>();
        if (panel != null)
        {
            panel.m_panel.gameObject.SetActive(false);
        }
    }

    private void SaveLoginTime()
    {
        var info = Mgr.saveMgr.Load<PlayerInfo>();
        info.lastLoginTimeDate = TimeUtils.GetDateTimeStr();
        Mgr.saveMgr.Save(info);
        AppStatic.isFocusedGame = true;

    }

    private void SaveLogoutTime()
    {
        var info = Mgr.saveMgr.Load<PlayerInfo>();
        info.lastLogoutTimeDate = TimeUtils.GetDateTimeStr();
        Mgr.saveMgr.Save(info);
        AppStatic.isFocusedGame = false;
    }

    TimeSpan GetOfflineTime()
    {
        // Both times are parsed back from the strings written by SaveLogoutTime and SaveLoginTime.
        var info = Mgr.saveMgr.Load<PlayerInfo>();
        var logoutDate = TimeUtils.GetDateTime(info.lastLogoutTimeDate);
        var loginDate = TimeUtils.GetDateTime(info.lastLoginTimeDate);
        return TimeUtils.GetTimeSub(logoutDate, loginDate);
    }




}
