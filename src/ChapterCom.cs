/*
 * Base component for a playable chapter. It loads the chapter background, keeps track of the car
 * and the live balls, and drives a state machine inherited from BaseCom. Start resets the
 * chapter-wide static values, instantiates the background prefab named by data, enters the wait
 * state and subscribes to OnCarHit. Subclasses override Wait and StartGame to pick their own
 * states. On a car hit, a punch rotation plays, and then the chapter either ends as a loss or
 * pauses and offers a reborn once. Reborn re-arms the hit handler. OnDestroy resets the statics,
 * pools, time scale and listener.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ChapterCom : BaseCom {
    /// <summary>
    /// 章节数据
    /// </summary>
    public Chapter data;

    /// <summary>
    /// 背景
    /// </summary>
    public GameObject bg;

    public GameRootPanel root;

    /// <summary>
    /// 触摸面板
    /// </summary>
    public GameInput gameInput;

    public List<BallCom> currentBalls = new List<BallCom>();
    public ChapterBGCom bgCom;

    public CarCom carCom;

    /// <summary>
    /// These statics let other code read the current chapter values without holding a reference.
    /// InitData and OnDestroy reset a subset of them.
    /// </summary>
    public static int currentChapterLvl;

    public static int currentBulletSpeedLvl;
    public static int currentBulletDamageLvl;
    public static int currentRewardLvl;
    public static int currentOfflineLvl;

    public static float currentBulletDamage;

    public static float currentBulletSpeed;

    public static float currentRewardValue = 1;
    public static float currentOfflineValue = 1;

    public static float chapterMaxBallHP;
    public static float chapterMinBallHP;

    public static float inGameSec;

    public static float goldNeeded;

    public static float goldCreated;

    public static float chapterProgress;

    /// <summary>
    /// 获得的金币
    /// </summary>
    public int receivedGold;

    /// <summary>
    /// Limits the reborn offer to one per chapter instance. Reborn does not clear it.
    /// </summary>
    public bool haveShowRebornAd;

    private bool isCarHited;

    public static int currentCarId;
    public override void Awake()
    {
        base.Awake();

    }

    public virtual void Start()
    {
        InitData();
        InitBG();
        Wait();

        EvtDispatcher.AddListener(Events.OnCarHit, OnCarHited);
    }

    private void InitData()
    {
        chapterProgress = 0f;
        currentChapterLvl =data.GetId();
        goldCreated = 0f;
        goldNeeded = 0f;
        inGameSec = 0;
    }

    /// <summary>
    /// 设置背景
    /// </summary>
    private void InitBG()
    {
        // The background prefab is loaded by the name from chapter data and parented under this
        // chapter, so it is destroyed together with the chapter.
        bg= GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, data.GetBGPrefabName()));
        bg.transform.SetParent(gameObject.transform);
        bgCom = bg.GetComponent<ChapterBGCom>();//for change the bg    
        gameInput = root.eventLayer.GetComponent<GameInput>();
        bg.Reset();
    }

    public override void Update()
    {
        base.Update();
    }

    public virtual void Wait()
    {
        ChangeState(new ChapterWaitState(this));
    }

    /// <summary>
    /// 暂停
    /// </summary>
    public void Pause()
    {
        ChangeState(new ChapterPauseState(this));
    }

    public virtual void StartGame()
    {
    }

    public virtual void End(bool win)
    {
        ChangeState(new ChapterEndState(this, win));        
    }

    public void OnCarHited(object[] args)
    {
        // Ignores repeated hit events while the death sequence runs, until Reborn clears the flag.
        if (!isCarHited)
            isCarHited = true;
        else
            return;
        carCom.GetReadyToDie();
        carCom.Enable(false);
        // SetUpdate(true) runs the shake on unscaled time, so it still completes if the game time
        // scale has been lowered or paused.
        var tween = carCom.bg.transform.DOPunchRotation(new Vector3(0, 0, 30), 0.5f, 10).SetUpdate(true);

        tween.timeScale = 1.0f;
        tween.onComplete = () =>
        {
            carCom.gameObject.SetActive(false);
            carCom.CreateCarDeadEffect();
            // The chapter ends as lost, and time is resumed, when the reborn ad is not ready, ads
            // are off, or a reborn was already offered.
            if(!ADManager.inst.IsRewardADReady("YOUR_REBORN_AD_PLACEMENT_ID") || !AppStatic.hasAd || haveShowRebornAd)
            {
                End(false);
                TimeUtils.ResumeGame();
                return;
            }

            AnalyticsManager.inst.SetEvent("RebornAdJudgeClick");
            // The flag is set before the panel opens, so a second death in the same chapter goes
            // straight to End(false).
            haveShowRebornAd = true;
            PauseGameAndShowReborn();

        };
               
    }

    void UnSpawnEffect()
    {
        for (int i = 0; i < currentBalls.Count; i++)
        {
            currentBalls[i].effectCom.UnSpawnEffect();
        }
    }

    private void PauseGameAndShowReborn()
    {
        carCom.GetReadyToDie();
        // Time is paused first, then the reborn panel gets this chapter so it can later call
        // Reborn or End.
        TimeUtils.PauseGame();
        Mgr.uiMgr.Add<GameRebornPanel>().SetChapter(this);
    }

    public void Reborn()
    {
        isCarHited = false;
        carCom.Reborn();//初始化Car，然后复活
    }

    public void RegistBall(BallCom ball)
    {
        // Duplicates are ignored, so a ball that registers twice is still listed once.
        if (!currentBalls.Contains(ball))
            currentBalls.Add(ball);
    }

    public void UnRegistBall(BallCom ball)
    {
        currentBalls.Remove(ball);
    }

    public void DisposeCar()
    {
        GameObject.Destroy(carCom.gameObject);
    }

    public void DisposeBalls()
    {
        // The loop runs backward, and the null checks use Unity's destroyed-object equality, which
        // skips balls that are already gone.
        for (int i = currentBalls.Count - 1; i > -1; i--)
        {
            if (currentBalls[i] != null && currentBalls[i].gameObject != null)
                GameObject.Destroy(currentBalls[i].gameObject);
        }
    }

    private void OnDestroy()
    {
        currentBulletSpeedLvl = 0;
        currentBulletDamageLvl = 0;
        currentRewardLvl = 0;
        currentOfflineLvl = 0;

        currentBulletDamage = 0f;
        currentBulletSpeed = 0f;
        currentRewardValue = 0f;
        currentOfflineValue = 0f;
        chapterProgress = 0;
        currentBalls.Clear();

        // Restores normal time, because a death or reborn pause may have changed it.
        TimeUtils.SetTimeScale(1);
        BallEffectCom.Dispose();
        // Destroys every PathologicalGames pool, including those made by EffectCom, so the next
        // chapter starts with fresh pools.
        PathologicalGames.PoolManager.Pools.DestroyAll();
        EvtDispatcher.RemoveListener(Events.OnCarHit, OnCarHited);
        StopCurrentState();
    }
}
