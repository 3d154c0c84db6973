/*
 * Waiting-to-start chapter state: it opens the tap-to-start panel, routes its click to
 * chapter.StartGame, turns off game input and may show the evaluation panel; Exit unhooks and
 * closes the panel.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
public class ChapterWaitState : BaseState
{

    public ChapterCom chapter;
    TapToStartPanel pnl;
    static int evaluteTime = 0;
    public ChapterWaitState(ChapterCom c)
    {
        this.chapter = c;
    }

    public override void Enter()
    {
        pnl = Mgr.uiMgr.Add<TapToStartPanel>();
        pnl.onClickStartCallback = OnClickStart;
        chapter.gameInput.enabled = false;
        ShowEvaluation();
    }

    void ShowEvaluation()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        evaluteTime++;
        // The panel shows at most once per save. It needs two or more game starts and the 5th,
        // 10th and so on wait entry this session, and the flag is saved before the panel opens.
        if (!player.hadShowEvaluation && player.startGameTime >= 2 && evaluteTime % 5 == 0)
        {
            player.hadShowEvaluation = true;
            Mgr.saveMgr.Save<PlayerInfo>(player);
            Mgr.uiMgr.Add<EvaluationPanel>();
        }
    }

    public override void Execute()
    {
    }

    void OnClickStart()
    {
        chapter.StartGame();
    }

    public override void Exit()
    {
        pnl.onClickStartCallback = null;
        Mgr.uiMgr.Close<TapToStartPanel>();
    }
}
