/*
 * Read-only view of a chapter's table row: type, background prefab, minimum and maximum ball
 * counts, reward ball count, HP ratio range and the ball ids that can appear.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Chapter
{
    private ChapterData data;

    public Chapter(ChapterData d)
    {
        data = d;
    }

    public eChapterType GetChapterType()
    {
        return (eChapterType)data.ChapterType;
    }

    public int GetId()
    {
        return data.Id;
    }

    public string GetBGPrefabName()
    {
        return data.PrefabName;
    }

    public int GetMaxBallExistCount()
    {
        return data.MaxBall;
    }

    public int GetMinBallExistCount()
    {
        return data.MinBall;
    }

    public int GetRewardBallCount()
    {
        return data.RewardBallCount;
    }

    public float GetMinBallHPRatio()
    {
        return data.MinBallHPRatio;
    }

    public float GetMaxBallHPRatio()
    {
        return data.MaxBallHPRatio;
    }

    /// <summary>
    /// Ball holds comma-separated ids, so "3,5,5" gives [3, 5, 5], keeping duplicates and order. A
    /// non-numeric entry makes int.Parse throw a FormatException.
    /// </summary>
    public List<int> GetBallIds()
    {
        List<int> lIds = new List<int>();
        string[] lDatas = data.Ball.Split(',');
        for (int i = 0; i < lDatas.Length; i++)
        {
            int lId = int.Parse(lDatas[i]);
            lIds.Add(lId);
        }

        return lIds;
    }
}
