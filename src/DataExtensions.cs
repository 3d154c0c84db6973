/*
 * Lookup helpers over the table data from Mgr.protoMgr. Most are int extension methods, so a level
 * or id can be queried directly, as in lvl.GetLevelGold(). Each one scans its table in order and
 * throws a plain Exception when nothing matches, rather than returning a default. GetCarGold also
 * reads the save file to price a car by how many cars are already unlocked.
 */
using UnityEngine;

public static class DataExtensions
{

    /// <summary>
    /// The first row with a matching Id wins, and a Clone is returned so that changes made by the
    /// caller don't reach the shared table.
    /// </summary>
    public static ChapterData GetChapterDataById(this int id)
    {
        var dataSource = Mgr.protoMgr.GetData();
        for (int i = 0; i < dataSource.m_ChapterData.Count; i++)
        {
            if (dataSource.m_ChapterData[i].Id == id)
            {
                return dataSource.m_ChapterData[i].Clone();
            }
        }
        throw new System.Exception("No Chapter Data Found!");
    }

    public static WeaponData GetWeaponDataById(int id)
    {
        var dataSource = Mgr.protoMgr.GetData();
        for (int i = 0; i < dataSource.m_WeaponData.Count; i++)
        {
            if (dataSource.m_WeaponData[i].Id == id)
            {
                return dataSource.m_WeaponData[i].Clone();
            }
        }
        throw new System.Exception("No Weapon Data Found!");
    }

    /// <summary>
    /// Same pattern as the weapon lookup, returning a clone of the first ball row with the Id.
    /// </summary>
    public static BallData GetBallDataById(int id)
    {
        var dataSource = Mgr.protoMgr.GetData();
        for (int i = 0; i < dataSource.m_BallData.Count; i++)
        {
            if (dataSource.m_BallData[i].Id == id)
            {
                return dataSource.m_BallData[i].Clone();
            }
        }
        throw new System.Exception("No Weapon Data Found!");
    }

    /// <summary>
    /// Returns the largest chapter Id, or -1 when the chapter table is empty; the ids need not be
    /// in order.
    /// </summary>
    public static int GetMaxChapterId()
    {
        int lId = -1;
        var dataSource = Mgr.protoMgr.GetData();
        for (int i = 0; i < dataSource.m_ChapterData.Count; i++)
        {
            if (dataSource.m_ChapterData[i].Id > lId)
            {
                lId = dataSource.m_ChapterData[i].Id;
            }
        }

        return lId;
    }

    /// <summary>
    /// Matches on the row's Lv field rather than its list position, unlike Weapon, which indexes
    /// the level list directly.
    /// </summary>
    public static int GetLevelGold(this int lvl)
    {
        var dataSource = Mgr.protoMgr.GetData();
        for (int i = 0; i < dataSource.m_LevelData.Count; i++)
        {
            if (dataSource.m_LevelData[i].Lv == lvl)
            {
                return dataSource.m_LevelData[i].Gold;
            }
        }
        throw new System.Exception("no data found!" + lvl);
    }

    public static int GetCarGold(this int id)
    {
        var dataSource = Mgr.protoMgr.GetData();
        var lPlayerInfo = Mgr.saveMgr.Load<PlayerInfo>();
        int lExistCarCount = lPlayerInfo.unlockCars.Count;
        // The price doubles with each unlocked car: with 3 unlocked the weight is 2^3 = 8, so a
        // car with Cost 150 costs 1200.
        float lWeight = Mathf.Pow(2, lExistCarCount);
        for (int i = 0; i < dataSource.m_CarData.Count; i++)
        {
            if (dataSource.m_CarData[i].Id == id)
            {
                return Mathf.FloorToInt(lWeight) * dataSource.m_CarData[i].Cost;
            }
        }
        throw new System.Exception("no data found! id:" + id);
    }

    /// <summary>
    /// Unlike the other lookups, this keeps scanning and uses the last matching row, then returns
    /// that Weapon's per-second figure for the saved levels.
    /// </summary>
    public static float GetFirePerSec(int weaponId)
    {
        var dataSource = Mgr.protoMgr.GetData();
        Weapon lWeapon = null;
        for (int i = 0; i < dataSource.m_WeaponData.Count; i++)
        {
            if (dataSource.m_WeaponData[i].Id == weaponId)
            {
                lWeapon = new Weapon(dataSource.m_WeaponData[i]);
            }
        }

        return lWeapon.GetFirePreSec();
    }

    /// <summary>
    /// Returns the Damage column of the row whose Lv equals lvl.
    /// </summary>
    public static float GetBulletDamage(this int lvl)
    {
        var dataSource = Mgr.protoMgr.GetData();

        for (int i = 0; i < dataSource.m_LevelData.Count; i++)
        {
            if (dataSource.m_LevelData[i].Lv == lvl)
            {
                return dataSource.m_LevelData[i].Damage;
            }
        }

        throw new System.Exception("no data found! bullet damage id:" + lvl);
    }

    /// <summary>
    /// Returns the Speed column of the row whose Lv equals lvl.
    /// </summary>
    public static float GetBulletSpeed(this int lvl)
    {
        var dataSource = Mgr.protoMgr.GetData();
        for (int i = 0; i < dataSource.m_LevelData.Count; i++)
        {
            if (dataSource.m_LevelData[i].Lv == lvl)
            {
                return dataSource.m_LevelData[i].Speed;
            }
        }

        throw new System.Exception("no data found! bullet speed id:" + lvl);
    }

    /// <summary>
    /// Returns the Coin column, which Ball.GetReward uses as a multiplier on the gold it computes.
    /// </summary>
    public static float GetReward(this int lvl)
    {
        var dataSource = Mgr.protoMgr.GetData();

        for (int i = 0; i < dataSource.m_LevelData.Count; i++)
        {
            if (dataSource.m_LevelData[i].Lv == lvl)
            {
                return dataSource.m_LevelData[i].Coin;
            }
        }

        throw new System.Exception("no data found! bullet speed id:" + lvl);
    }

    /// <summary>
    /// Returns the Offline column of the row whose Lv equals lvl.
    /// </summary>
    public static float GetOffline(this int lvl)
    {
        var dataSource = Mgr.protoMgr.GetData();

        for (int i = 0; i < dataSource.m_LevelData.Count; i++)
        {
            if (dataSource.m_LevelData[i].Lv == lvl)
            {
                return dataSource.m_LevelData[i].Offline;
            }
        }

        throw new System.Exception("no data found! bullet speed id:" + lvl);
    }

    /// <summary>
    /// Reads MainWeapon straight from the car table, without building a Car.
    /// </summary>
    public static int GetMainWeaponId(int carId)
    {
        var dataSource = Mgr.protoMgr.GetData();

        for (int i = 0; i < dataSource.m_CarData.Count; i++)
        {
            if (dataSource.m_CarData[i].Id == carId)
            {
                return dataSource.m_CarData[i].MainWeapon;
            }
        }

        throw new System.Exception("no data found! car id:" + carId);
    }
}
