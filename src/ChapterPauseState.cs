/*
 * Chapter state whose only action is a TimeUtils.ResumeGame call on entry; updates and exit do
 * nothing.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
public class ChapterPauseState : BaseState
{
    private ChapterCom chapter;
    public ChapterPauseState(ChapterCom c)
    {
        this.chapter = c;
    }
    public override void Enter()
    {
        TimeUtils.ResumeGame();
    }

    public override void Execute()
    {
    }

    public override void Exit()
    {
    }
}
