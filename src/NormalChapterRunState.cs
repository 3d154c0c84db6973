/*
 * Runs one chapter's play loop as a state. Enter builds the factories, copies saved upgrade levels
 * into ChapterCom statics, derives ball HP bounds and draws a pool of ball data. It then creates
 * the panel, events, input, car and ribbons. Execute spawns pooled balls at random 2–4 s gaps
 * while fewer than three pooled balls are alive and the chapter cap allows it. It ends the chapter
 * as won once the pool is empty, no balls remain and the car is alive. OnSplit replaces a split
 * ball with two children. OnBallDead pays coins or money and advances progress. Exit reverses
 * listeners, statics and factories.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormalChapterRunState : BaseState
{
    protected ChapterCom chapter;
    private CarFactory carFactory;
    private BallFactory ballFactory;
    private CoinFactory coinFactory;
    protected List<int> chapterBallIds = new List<int>();
    protected List<BallData> ballDatas = new List<BallData>();
    private const float MIN_CREATE_GAP = 2f;
    private const float MAX_CREATE_GAP = 4f;
    /// <summary>
    /// Initialized to -1 and not referenced elsewhere in this class.
    /// </summary>
    private int ballId = -1;
    private GameInfoPanel pnl;
    private bool continueSkill = true;
    protected int allBallCount;
    protected int firstCreatedBall;
    private int ownedFirstBall;
    private float nextCreateBallSec;
    private float lastCreateBallTime;
    protected int maxBallExist;
    protected int minBallExist;
    private int maxRewardBall;
    private int seed;
    private IEnumerator CreateRibbonIEn;

    public NormalChapterRunState(ChapterCom c)
    {
        chapter = c;
        chapterBallIds = chapter.data.GetBallIds();
        maxRewardBall = chapter.data.GetRewardBallCount();
    }

    /// <summary>
    /// Ball budget for a level: 20 at level 1, growing by an increment that starts at 2 and shrinks
    /// more slowly in higher count bands, each band with its own floor. Trace: level 2 gives 22
    /// (add becomes 1.9); level 3 gives 23.9, truncated to 23.
    /// </summary>
    private int GetBallCountByLvl(int chapterLvl)
    {
        float count = 20f;
        float add = 2f;
        for (int i = 0; i < chapterLvl - 1; i++)
        {
            count += add;
            if (count < 25f)
            {
                add -= 0.1f;
                add = Mathf.Max(add, 1f);
            }
            else if (count < 50f)
            {
                add -= 0.1f;
                add = Mathf.Max(add, 0.25f);
            }
            else if (count < 75f)
            {
                add -= 0.025f;
                add = Mathf.Max(add, 0.1f);
            }
            else if (count < 100f)
            {
                add -= 0.0125f;
                add = Mathf.Max(add, 0.05f);
            }
            else
            {
                add -= 0.00625f;
                add = Mathf.Max(add, 0.025f);
            }
        }
        return (int)count;
    }

    /// <summary>
    /// Walks chapterBallIds in a cycle and charges each accepted ball 2^Split against the budget.
    /// The loop runs while the budget is 0 or more, so the last ball can overdraw it. Reward balls
    /// (type 2) past maxRewardBall are skipped. Money balls (type 3) need AppStatic.hasMoneyBall
    /// and MoneyManager's approval, and are limited to one per chapter. HP is drawn from the
    /// ChapterCom bounds, so InitData must set those first.
    /// </summary>
    protected List<BallData> GetBallDatas()
    {
        List<BallData> list = new List<BallData>();
        int ballCountByLvl = GetBallCountByLvl(chapter.data.GetId());
        int rewardBallCount = 0;
        int index = 0;
        bool hasMoneyBall = false;
        while (ballCountByLvl >= 0)
        {
            int ballId = chapterBallIds[index];
            index++;
            if (index >= chapterBallIds.Count)
            {
                index = 0;
            }
            var data = DataExtensions.GetBallDataById(ballId);
            if (data.BallType == 2)
            {
                rewardBallCount++;
                if (rewardBallCount > maxRewardBall) continue;
            }
            else if (data.BallType == 3)
            {
                if (AppStatic.hasMoneyBall)
                {
                    if (hasMoneyBall || !MoneyManager.inst.CheckIfCreateMoneyBall()) continue;
                    hasMoneyBall = true;
                }
                else
                    continue;
            }
            // For example, Split 2 costs 4 and Split 0 costs 1.
            ballCountByLvl -= (int)Mathf.Pow(2, data.Split);
            float hp = UnityEngine.Random.Range(ChapterCom.chapterMinBallHP, ChapterCom.chapterMaxBallHP);
            data.CountHP = hp;
            list.Add(data);
        }
        return list;
    }

    private float GetDamagePerSec()
    {
        return ChapterCom.currentBulletSpeed * ChapterCom.currentBulletDamage;
    }

    /// <summary>
    /// standardHp is damage times speed, the same product GetDamagePerSec returns. For example,
    /// damage 2, speed 5, max ratio 3 and chapter 4 give 10*3 + 4*1.5 = 36, floored at 1.
    /// </summary>
    public virtual void InitData()
    {
        PlayerInfo data = Mgr.saveMgr.Load<PlayerInfo>();
        ChapterCom.currentCarId = data.lastCarId;
        ChapterCom.currentBulletSpeedLvl = data.speedLvl;
        ChapterCom.currentBulletDamageLvl = data.damageLvl;
        ChapterCom.currentRewardLvl = data.rewardLvl;
        ChapterCom.currentOfflineLvl = data.offlineLvl;
        ChapterCom.currentBulletDamage = data.damageLvl.GetBulletDamage();
        ChapterCom.currentBulletSpeed = data.speedLvl.GetBulletSpeed();
        ChapterCom.currentRewardValue = data.rewardLvl.GetReward();
        ChapterCom.currentOfflineValue = data.offlineLvl.GetOffline();

        float standardHp = ChapterCom.currentBulletDamage * ChapterCom.currentBulletSpeed;
        ChapterCom.chapterMaxBallHP = Mathf.Max(1, standardHp * chapter.data.GetMaxBallHPRatio() + chapter.data.GetId() * 1.5f);
        ChapterCom.chapterMinBallHP = Mathf.Max(1, standardHp * chapter.data.GetMinBallHPRatio() + chapter.data.GetId() * 0.5f);
        ballDatas = GetBallDatas();
        allBallCount = ballDatas.Count;
        // Counts pooled balls not yet killed; OnBallDead decrements it to drive progress.
        firstCreatedBall = ballDatas.Count;
        maxBallExist = chapter.data.GetMaxBallExistCount();
        minBallExist = chapter.data.GetMinBallExistCount();

        chapter.receivedGold = 0;
        continueSkill = true;
        seed = 0;
    }

    private void InitPanel()
    {
        pnl = Mgr.uiMgr.Add<GameInfoPanel>();
        pnl.SetCurrentLvl(chapter.data.GetId());
        pnl.onClickSkillCb = OnFireSkill;
    }

    /// <summary>
    /// InitData must precede CreateCar, which reads currentCarId. The ribbon coroutine is built
    /// from the car's parent, so it must come after CreateCar.
    /// </summary>
    public override void Enter()
    {
        CreateCarFactory();
        CreateBallFactory();
        CreateCoinFactory();

        InitData();
        InitPanel();
        InitEvent();
        InitInput();

        CreateCar();
        chapter.Reborn();

        CreateRibbonIEn = RibbonFactory.inst.Create(chapter.carCom.transform.parent);
        CreateRibbon();
        Mgr.uiMgr.Get<GameRootPanel>().RunMove();
    }

    private void CreateRibbon()
    {
        // The tutorial subclass skips ribbons, although Enter still builds the coroutine that Exit
        // stops.
        if(this is TutorialChapterRunState) return;
        CreateRibbonDelay();
    }

    private void CreateRibbonDelay()
    {
        RibbonFactory.inst.canCreate = true;
        SupportBehavior.inst.StartCoroutine(CreateRibbonIEn);
    }

    private void InitEvent()
    {
        EvtDispatcher.AddListener(Events.OnSliceDown, OnSliceDown);
        EvtDispatcher.AddListener(Events.OnBallDead, OnBallDead);
    }

    private void InitInput()
    {
        chapter.gameInput.enabled = true;
    }

    /// <summary>
    /// For example, 30 pooled balls with 12 still alive gives (30-12)/30 = 0.6.
    /// </summary>
    private float GetChapterProgress()
    {
        return (allBallCount - firstCreatedBall) / (float)allBallCount;
    }

    private void CreateCarFactory()
    {
        List<WeaponData> weaponDatas = new List<WeaponData>();
        weaponDatas.AddRange(Mgr.protoMgr.GetData().m_WeaponData);
        WeaponFactory weaponFactory = new WeaponFactory(weaponDatas);

        List<CarData> carDatas = new List<CarData>();
        carDatas.AddRange(Mgr.protoMgr.GetData().m_CarData);
        carFactory = new CarFactory(carDatas, weaponFactory);
    }

    private void CreateBallFactory()
    {
        List<BallData> ballDatas = new List<BallData>(Mgr.protoMgr.GetData().m_BallData);
        ballFactory = new BallFactory(ballDatas);
    }

    private void CreateCoinFactory()
    {
        coinFactory = new CoinFactory(chapter.root.root, false);
    }

    /// <summary>
    /// Virtual so the tutorial can override the car. The continueSkillCb subscription added here is
    /// removed in Exit.
    /// </summary>
    public virtual void CreateCar()
    {
        int carId = ChapterCom.currentCarId;
        GameObject gObj = carFactory.GetCarById(carId);
        gObj.transform.SetParent(chapter.root.GetCarBirthTransform());
        gObj.Reset();
        chapter.carCom = gObj.GetComponent<CarCom>();
        chapter.carCom.behindEffRoot = chapter.root.behindEffRoot;
        chapter.carCom.chapter = chapter;
        chapter.bgCom.target = chapter.carCom.transform;
        chapter.carCom.continueSkillCb += ContinueSkillCb;

        PlayerInfo data = Mgr.saveMgr.Load<PlayerInfo>();
        chapter.carCom.SetBulletSpeed(data.speedLvl);
    }

    /// <summary>
    /// Removes the chosen entry, so each pooled ball is spawned once and the pool empties.
    /// </summary>
    private BallData GetRandBallData()
    {
        int index = UnityEngine.Random.Range(0, ballDatas.Count);
        BallData data = ballDatas[index];
        ballDatas.RemoveAt(index);
        return data;
    }

    private void CreateBall()
    {
        // Picks a side at random. The ball appears at that side's birth point, moves to the start
        // position, then switches to its run state. The "FirstCreatedBall" tag marks pooled balls
        // so OnBallDead counts them toward progress.
        bool isLeft = UnityEngine.Random.Range(0f, 1f) > 0.5f;
        Transform birthTransform = (isLeft ? chapter.root.leftBallBrith : chapter.root.rightBallBirth);
        GameObject gObj = ballFactory.GetBallByData(GetRandBallData(), OnSplit);
        Vector3 sp = isLeft ? chapter.root.leftBallStartPos.position : chapter.root.rightBallStartPos.position;
        gObj.transform.SetParent(chapter.root.root);
        gObj.Reset();
        gObj.transform.position = birthTransform.position;
        gObj.tag = "FirstCreatedBall";
        BallCom com = gObj.GetComponent<BallCom>();
        com.Move(sp);
        com.SetNextState(com.GetRunState());
        com.onDestroyCb = chapter.UnRegistBall;

        // Reward and money balls replace their random HP with five seconds of damage; for example,
        // damage 2 and speed 5 give 50 HP.
        if (com is RewardBallCom)
        {
            com.data.data.CountHP = GetDamagePerSec() * 5f;
            com.data.SetHp(com.data.data.CountHP, false);
        }
        else if (com is MoneyBallCom)
        {
            com.data.data.CountHP = GetDamagePerSec() * 5f;
            com.data.SetHp(com.data.data.CountHP, false);
        }
        ownedFirstBall++;
        chapter.RegistBall(com);
    }

    /// <summary>
    /// Each child has one split fewer. One child moves up-right and the other up-left, each axis at
    /// 1.5–2. They are placed at opposite offsets of up to 10 local units from the parent, and then
    /// the parent is killed.
    /// </summary>
    public void OnSplit(BallCom ball)
    {
        float randomX = 1f;
        int splitTime = ball.data.GetSplitTime() - 1;
        Vector2 spd = new Vector2(
            randomX * UnityEngine.Random.Range(1.5f, 2f),
             Mathf.Abs(randomX) * UnityEngine.Random.Range(1.5f, 2f));
        Vector2 spd2 = new Vector2(
            -randomX * UnityEngine.Random.Range(1.5f, 2f),
             Mathf.Abs(randomX) * UnityEngine.Random.Range(1.5f, 2f));
        var dir = UnityEngine.Random.insideUnitCircle * 10;
        CreateSplitBall(ball.data, splitTime, spd, ball.transform.localPosition + (Vector3)dir);
        CreateSplitBall(ball.data, splitTime, spd2, ball.transform.localPosition - (Vector3)dir);
        ball.Dead();
    }

    private BallCom CreateSplitBall(Ball data, int splitTime, Vector2 spd, Vector3 pos)
    {
        // Each child gets its own copy of the data at half the parent's HP, floored at 1 so it never
        // starts at the death threshold that SetHp checks.
        BallData childData = data.data.Clone();
        // Children inherit half the parent's pool HP, not its current HP.
        childData.CountHP = Mathf.Max(data.data.CountHP / 2f, 1);
        GameObject gObj = ballFactory.GetBallByData(childData, OnSplit);
        gObj.transform.SetParent(chapter.root.root);
        gObj.Reset();
        gObj.transform.localPosition = pos;
        BallCom com = gObj.GetComponent<BallCom>();
        com.data.SetSplitTime(splitTime);
        // HP is at least 1 here, so SetHp only refreshes the color and label and never splits or
        // kills the child.
        com.SetHp(childData.CountHP);
        com.rigid.velocity = spd;
        com.Run();
        com.onDestroyCb = chapter.UnRegistBall;
        chapter.RegistBall(com);
        return com;
    }

    /// <summary>
    /// A skill time scale of 0 freezes the loop, including spawning and the end check. inGameSec
    /// advances only while the game is focused and unpaused.
    /// </summary>
    public override void Execute()
    {
        if (AppStatic.skillTimeScale == 0f)
            return;

        if (AppStatic.isFocusedGame && !AppStatic.isPausedGame)
            ChapterCom.inGameSec += Time.deltaTime;

        // The panel shows the remaining cooldown only while continueSkill is set. That flag is
        // cleared on firing and restored by the car's continueSkillCb; a ready skill shows 1.
        if (chapter.carCom.IsSkillCD())
        {
            if (continueSkill)
                pnl.RefreshSkillCD(chapter.carCom.GetCDLastSec());
            else
                pnl.RefreshSkillCD(0f);
        }
        else
        {
            pnl.RefreshSkillCD(1f);
        }
        if (ballDatas.Count > 0)
        {
            // The gap is rerolled after each spawn, and ownedFirstBall limits living pooled balls
            // to three.
            if (Time.time - lastCreateBallTime > nextCreateBallSec && ownedFirstBall < 3 && chapter.currentBalls.Count < maxBallExist)
            {
                lastCreateBallTime = Time.time;
                nextCreateBallSec = UnityEngine.Random.Range(MIN_CREATE_GAP, MAX_CREATE_GAP);
                CreateBall();
            }
        }
        else if (chapter.currentBalls.Count == 0 && !chapter.carCom.isDead)
        {
            chapter.End(true);
        }
    }

    private void OnFireSkill()
    {
        if(chapter.carCom.IsSkillCD()) return;
        pnl.RefreshSkillCD(0f);
        continueSkill = false;
        chapter.carCom.FireSkill();
    }

    private void ContinueSkillCb()
    {
        continueSkill = true;
    }

    private void OnSliceDown(params object[] args)
    {
        OnFireSkill();
    }

    /// <summary>
    /// Reseeding with a counter that InitData resets gives the same drop directions each chapter.
    /// Random.InitState reseeds Unity's shared generator, so later Random calls continue from this
    /// seed.
    /// </summary>
    private void CreateMoney(Vector3 pos, Transform root, System.Action<float> onReciveMoneyCb)
    {
        var go = GameObject.Instantiate<GameObject>(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "money"));
        go.name = "money";
        go.transform.SetParent(root);
        go.transform.localScale = Vector3.one;
        go.transform.position = pos;
        var com = go.GetComponent<MoneyCom>();
        seed++;
        UnityEngine.Random.InitState(seed);
        com.velocity = UnityEngine.Random.insideUnitCircle * 5f;
        com.money = 0.1f;
        com.reciveMoneyCb = onReciveMoneyCb;
    }

    /// <summary>
    /// Event arguments are expected in the order damage done (float), ball, gold (int). A money
    /// ball resets lastMoneyTime in the save and drops money; any other ball drops coins sized by
    /// the larger of gold and damage done.
    /// </summary>
    private void OnBallDead(params object[] args)
    {
        float damageDone = (float)args[0];
        var ball = (BallCom)args[1];
        int gold = (int)args[2];

        if (ball is MoneyBallCom)
        {
            Debug.Log("MoneyBall!!!");
            PlayerInfo data = Mgr.saveMgr.Load<PlayerInfo>();
            data.lastMoneyTime = 0;
            Mgr.saveMgr.Save<PlayerInfo>(data);
            CreateMoney(ball.transform.position, chapter.root.root, OnReciveMoney);
        }
        else
            coinFactory.Create(ball.transform.position, chapter.root.root, (int)Mathf.Max(gold, damageDone), gold, OnReciveGold);

        // Only pooled balls advance progress; split children never carry the "FirstCreatedBall"
        // tag here.
        if (pnl != null && ball.gameObject.tag == "FirstCreatedBall")
        {
            ownedFirstBall--;
            firstCreatedBall = firstCreatedBall > 0 ? firstCreatedBall - 1 : 0;
            ChapterCom.chapterProgress = GetChapterProgress();
            pnl.RefreshProgress();
        }
    }

    private void OnReciveGold(int gold)
    {
        Mgr.audioMgr.PlaySound("coinSound", true);
        chapter.receivedGold += gold;
    }

    private void OnReciveMoney(float money)
    {
        var data = Mgr.saveMgr.Load<PlayerInfo>();
        data.money += money;
        Mgr.saveMgr.Save(data);
    }

    /// <summary>
    /// Zeroes the static HP bounds and counters so the next chapter recomputes them. The car and
    /// balls are disposed before their factories.
    /// </summary>
    public override void Exit()
    {
        RibbonFactory.inst.canCreate = false;
        if(SupportBehavior.inst != null)
            SupportBehavior.inst.StopCoroutine(CreateRibbonIEn);
        EvtDispatcher.RemoveListener(Events.OnBallDead, OnBallDead);
        EvtDispatcher.RemoveListener(Events.OnSliceDown, OnSliceDown);
        chapter.carCom.continueSkillCb -= ContinueSkillCb;
        ChapterCom.chapterMaxBallHP = 0f;
        ChapterCom.chapterMinBallHP = 0f;
        ChapterCom.inGameSec = 0f;
        ChapterCom.goldCreated = 0;
        ChapterCom.goldNeeded = 0;
        chapter.DisposeCar();
        chapter.DisposeBalls();
        carFactory.Dispose();
        carFactory = null;
        ballFactory.Dispose();
        ballFactory = null;
        ballDatas.Clear();
        chapterBallIds.Clear();
    }
}
