/*
 * Loads one prefab per ball data entry when built and later instantiates balls whose Id matches a
 * loaded entry. Each instance gets the component for its ball type, a Ball wrapper and the split
 * callback. Normal balls also get one of four skin sprites, sized to a fixed width. The skin index
 * is drawn once, on the first normal ball, and reused for every later one.
 */
using PathologicalGames;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BallFactory
{
    const float defaultSizeSkin = 120f;
    public Dictionary<BallData, GameObject> prefabs = new Dictionary<BallData, GameObject>();

    List<Sprite> skinList = new List<Sprite>();
    /// <summary>
    /// -1 means no skin has been chosen yet; ChangeSkin replaces it with an index into skinList on
    /// first use.
    /// </summary>
    int skinId = -1;

    

    public BallFactory(List<BallData> ds)
    {
        // Iterates over a copy of the input list; a repeated BallData key makes Dictionary.Add
        // throw.
        List<BallData> list = new List<BallData>(ds);
        for (int i = 0; i < list.Count; i++)
        {
            Ball data = new Ball(list[i]);
            GameObject go = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, data.GetPrefabName());
            prefabs.Add(list[i], go);
        }
        //skin
        InitSkin();
    }


    void InitSkin()
    {
        skinList.Add(Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, "ball_01"));
        skinList.Add(Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, "ball_02"));
        skinList.Add(Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, "ball_03"));
        skinList.Add(Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, "ball_04"));
    }

    void ChangeSkin(GameObject g)
    {
        //随机生成一个颜色ID
        if (skinId == -1)
        {
            // The int overload of Random.Range excludes the upper bound, so with four sprites
            // loaded the index is 0 to 3.
            skinId = UnityEngine.Random.Range(0, skinList.Count);
        }
        
        Image imgSkin = g.GetComponentInChildren<Image>();

        imgSkin.overrideSprite = skinList[skinId];
        float height = skinList[skinId].texture.height;
        float width = skinList[skinId].texture.width;

        //改为120宽；
        RectTransform rect = imgSkin.GetComponent<RectTransform>();
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, defaultSizeSkin);
        // Height keeps the texture's aspect ratio: a 240x180 texture becomes 120 wide and 120 /
        // 240 * 180 = 90 tall.
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, defaultSizeSkin / width * height);
    }

    public GameObject GetBallByData(BallData bData, Action<BallCom> splitCb)
    {
        foreach (var p in prefabs)
        {
            // Matches by Id rather than by reference, so any BallData with a loaded Id finds its
            // prefab.
            if (p.Key.Id == bData.Id)
            {
                Ball ball = new Ball(bData);
                GameObject g = GameObject.Instantiate(p.Value);
                BallCom bCom = null;
                switch (ball.GetBallType())
                {
                    case eBallType.Normal:
                        bCom = g.GetMissingComponent<BallCom>();
                        ChangeSkin(g);
                        break;
                    case eBallType.Reward:
                        bCom = g.GetMissingComponent<RewardBallCom>();
                        break;
                    case eBallType.Money:
                        bCom = g.GetMissingComponent<MoneyBallCom>();
                        break;
                }
                bCom.data = ball;
                bCom.onSplitCb = splitCb;
                return g;
            }
        }
        // Reached only when no loaded entry shares the requested Id.
        throw new Exception("No such PrefabId!" + bData.Id);
    }

    public void Dispose()
    {
        prefabs.Clear();
    }
}
