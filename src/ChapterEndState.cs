/*
 * Runs the end of a chapter. Enter may show an interstitial ad, then collects every coin still in
 * the scene so the gold total is final. It then closes the in-game panel and opens the reward
 * panel, and on a win it records the cleared chapter and shows ribbons. Exit drops the pending
 * EndGame callback and destroys the chapter object.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class ChapterEndState : BaseState
{
    private ChapterCom chapter;
    private bool isWin;
    private int chapterId;
    private int gold;
    private static int adTime = 0;
    public ChapterEndState(ChapterCom c, bool w)
    {
        this.chapter = c;
        this.isWin = w;
        if (isWin)
        {
            // The chapter id is captured at construction and only for a win, since only
            // PassChapter uses it.
            chapterId = chapter.data.GetId();
        }
    }
    public override void Enter()
    {
        adTime++;
        // The static counter spans every chapter end in the session, so an ad can appear only on
        // the 8th, 16th and later multiples of 8.
        if (adTime % 8 == 0 && ADManager.inst.IsInterstitialADReady("YOUR_INTERSTITIAL_AD_UNIT_ID") && AppStatic.hasAd)
        {
            ADManager.inst.ShowInterstitialAD("YOUR_INTERSTITIAL_AD_UNIT_ID");
        }
        GetAllCoin();
        EndGame();
        if (isWin)
        {
            ShowRibbon();
        }
    }

    void ShowRibbon()
    {
        RibbonFactory.inst.ShowRibbon();
    }

    void GetAllCoin()
    {
        CoinCom[] arr = Object.FindObjectsOfType<CoinCom>();
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i].ReciveCoin();
        }
        gold = chapter.receivedGold;
    }

    void EndGame()
    {
        BallEffectCom.Dispose();
        Mgr.uiMgr.Close<GameInfoPanel>();
        ChapterRewardPanel pnl = Mgr.uiMgr.Add<ChapterRewardPanel>();
        int maxChapter = DataExtensions.GetMaxChapterId();
        // The next chapter is clamped into 1..max, so with 10 chapters, finishing chapter 10
        // offers 10 again.
        pnl.SetCollect(ChapterCom.chapterProgress, ChapterCom.currentChapterLvl, Mathf.Clamp(ChapterCom.currentChapterLvl + 1, 1, maxChapter), gold);
        if (isWin)
        {
            PlayerInfo.PassChapter(chapterId, maxChapter);
        }
    }

    public override void Execute()
    {
    }

    public override void Exit()
    {
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.RemoveCb(EndGame);
        }
        GameObject.Destroy(chapter.gameObject);
    }
}
