/*
 * Wraps one ball's table row with the state that changes during play: hit points, which can only
 * fall unless forced, and how many splits remain. GetReward turns elapsed chapter time into gold.
 * It passes the amount through CountGoldValue, which draws coins against the shared ChapterCom
 * totals goldNeeded and goldCreated, then scales the result by the reward level's multiplier.
 * Reward-type balls override that result with a fixed average taken from the four upgrade levels.
 */
using UnityEngine;

public class Ball{

    public BallData data;
    private float _hp;
    private int _splitTime;

    public Ball(BallData d)
    {
        data = d;
        // Both values start from the row: hp at CountHP, which is also what GetMaxHP reports, and
        // the split counter at Split.
        _hp = data.CountHP;
        _splitTime = data.Split;
    }

    public int GetId()
    {
        return data.Id;
    }

    public float GetHp()
    {
        return _hp;
    }

    public void SetHp(float v, bool force = false)
    {
        if (force)
        {
            _hp = Mathf.Clamp(v, 0, float.MaxValue);
        }
        else
        {
            // Without force the upper bound is the current hp, so hp can only stay or drop; with
            // hp 40, v 55 keeps 40 and v -3 gives 0. With force hp can be raised, but it still
            // never goes below 0.
            _hp = Mathf.Clamp(v, 0, _hp);
        }
    }

    public float GetMaxHP()
    {
        return data.CountHP;
    }

    public int GetReward(int chapterLvl, int rewardLvl, out int coinNum)
    {
        var lRewardCount = DataExtensions.GetReward(rewardLvl);
        // One unit per 15 seconds of play, with a minimum of 1: 44 seconds gives 2, and 10 seconds
        // gives 1.
        int lCount = Mathf.Clamp((int)(ChapterCom.inGameSec / 15), 1, 99999);
        lCount = CountGoldValue(lCount, out coinNum);
        lCount = (int)(lCount * lRewardCount);
        // Reward balls replace the computed amount, but CountGoldValue has already run, so the
        // shared totals and coinNum still reflect that draw.
        if (GetBallType() == eBallType.Reward)
            lCount = GetAverGold();
        return lCount;
    }

    private int CountGoldValue(float g, out int coinNum)
    {
        // Every call adds the requested amount to the chapter-wide need, even when no coins are
        // made, so the shortfall carries over to later balls.
        ChapterCom.goldNeeded += g;

        // 20%可能性
        if (ChapterCom.currentRewardLvl >= 3)
        {
            var r = UnityEngine.Random.Range(0f, 1f);
            if (r < .2f)
            {
                coinNum = 0;
                return 0;
            }
        }


        // 2.0-10 区分可加的值的大小，好生成对应数量的金币
        int chapterGold = 0;
        int chapterGoldCurrent = 1;
        int currentGoldCoinNum = 0;
        int maxCoinNum = 3;

        // Makes at most three coins, and only while the chapter has created less gold than it
        // needs. Each coin is worth the largest step not above g (1000, 250, 100, 50, 10, 5, 2);
        // below 2 it keeps the previous value, which starts at 1. With g = 120 and a shortfall of
        // 150, the first coin of 100 leaves 50 owed and the second overshoots, giving 200 and
        // coinNum 2.
        while (ChapterCom.goldNeeded > ChapterCom.goldCreated && maxCoinNum > 0)
        {
            if (g >= 1000)
            {
                chapterGoldCurrent = 1000;
            }
            else if (g >= 250)
            {
                chapterGoldCurrent = 250;
            }
            else if (g >= 100)
            {
                chapterGoldCurrent = 100;
            }
            else if (g >= 50)
            {
                chapterGoldCurrent = 50;
            }
            else if (g >= 10)
            {
                chapterGoldCurrent = 10;
            }
            else if (g >= 5)
            {
                chapterGoldCurrent = 5;
            }
            else if (g >= 2)
            {
                chapterGoldCurrent = 2;
            }
            maxCoinNum--;
            chapterGold += chapterGoldCurrent;
            currentGoldCoinNum++;
            ChapterCom.goldCreated += chapterGoldCurrent;
        }

        coinNum = currentGoldCoinNum;
        return chapterGold;
    }

    private int GetAverGold()
    {
        // Adds the gold values for the damage, speed, reward and offline levels, then divides by
        // ten with integer truncation; any level missing from the level table throws.
        int lRet = (DataExtensions.GetLevelGold(ChapterCom.currentBulletDamageLvl) + DataExtensions.GetLevelGold(ChapterCom.currentBulletSpeedLvl)
            + DataExtensions.GetLevelGold(ChapterCom.currentRewardLvl) + DataExtensions.GetLevelGold(ChapterCom.currentOfflineLvl)) / 10;
        return lRet;
    }

    public eBallType GetBallType()
    {
        return (eBallType)data.BallType;
    }

    public void SetSplitTime(int t)
    {
        _splitTime = t;
    }

    public int GetSplitId()
    {
        return data.SplitId;
    }

    public int GetSplitTime()
    {
        return _splitTime;
    }

    public string GetPrefabName()
    {
        return data.PrefabName;
    }
}
