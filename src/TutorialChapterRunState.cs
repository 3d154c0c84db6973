/*
 * A tutorial run state that ignores saved upgrades and plays with car 2 at level 99. It makes the
 * car invincible and shows a tutorial panel bound to the car. A wait state whose Enter only calls
 * chapter.StartGame is also defined here.
 */
using UnityEngine;

public class TutorialChapterRunState : NormalChapterRunState
{
    public const float FIRST_TUTORIAL_SEC = 0f;
    public const float SECOND_TUTORIAL_SEC = 0f;

    public TutorialChapterRunState(ChapterCom c) : base(c)
    {

    }

    public override void Enter()
    {
        base.Enter();
        TutorialPanel pnl = Mgr.uiMgr.Add<TutorialPanel>();
        pnl.SetCar(chapter.carCom);
    }

    /// <summary>
    /// Ball HP bounds here omit the per-chapter bonus the base adds, and firstCreatedBall,
    /// continueSkill and seed are left as they are.
    /// </summary>
    public override void InitData()
    {
        ChapterCom.currentCarId = 2;
        ChapterCom.currentBulletSpeedLvl = 99;
        ChapterCom.currentBulletDamageLvl = 99;
        ChapterCom.currentRewardLvl = 99;
        ChapterCom.currentOfflineLvl = 99;
        ChapterCom.currentBulletDamage = 99.GetBulletDamage();
        ChapterCom.currentBulletSpeed = 99.GetBulletSpeed();
        ChapterCom.currentRewardValue = 99.GetReward();
        ChapterCom.currentOfflineValue = 99.GetOffline();

        float standardHp = ChapterCom.currentBulletDamage * ChapterCom.currentBulletSpeed;
        ChapterCom.chapterMaxBallHP = Mathf.Max(1, standardHp * chapter.data.GetMaxBallHPRatio());
        ChapterCom.chapterMinBallHP = Mathf.Max(1, standardHp * chapter.data.GetMinBallHPRatio());
        ballDatas = GetBallDatas();
        allBallCount = ballDatas.Count;
        maxBallExist = chapter.data.GetMaxBallExistCount();
        minBallExist = chapter.data.GetMinBallExistCount();
        chapter.receivedGold = 0;
    }

    /// <summary>
    /// base.CreateCar already set the bullet speed from the save; this replaces it with 300 and
    /// adds the invincibility buff.
    /// </summary>
    public override void CreateCar()
    {
        base.CreateCar();
        chapter.carCom.AddBuff(new InvinceBuff(chapter.carCom, 99999f));
        chapter.carCom.SetBulletSpeed(300);
    }
}

/// <summary>
/// Starts the game on entry and does nothing per frame or on exit.
/// </summary>
public class TutorialChapterWaitState : BaseState
{
    public ChapterCom chapter;

    public TutorialChapterWaitState(ChapterCom c)
    {
        chapter = c;
    }

    public override void Enter()
    {
        chapter.StartGame();
    }

    public override void Execute()
    {

    }

    public override void Exit()
    {

    }
}
