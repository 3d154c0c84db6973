/*
 * Manages the app's ad units: it keeps three lists of unit ids (banner, interstitial, rewarded
 * video) and passes them to the handler taken from MopubADHandler.inst. When the handler calls
 * back, it wraps each id in an ADUnit and starts preloading. The public preload, ready and show
 * methods find a unit by id and forward to it. They do nothing, or return false, until that
 * callback has set isSDKInited. The needed order is constructor, then Init, then waiting for the
 * handler's callback; Dispose detaches every unit from the handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ADManager
{
    /// <summary>
    /// Set by Init and shared by every ADUnit built in PreLoadADs; IsInited reads it directly, so
    /// Init must run first.
    /// </summary>
    public BaseADHandler adHandler;
    private List<string> banners = new List<string>();
    private List<string> interstitials = new List<string>();
    private List<string> rewardVideos = new List<string>();

    private List<ADUnit> adunits = new List<ADUnit>();
    private bool isSDKInited;

    public static ADManager inst;

    /// <summary>
    /// Copies the three lists, so later changes to the caller's lists don't change which units get
    /// created.
    /// </summary>
    public ADManager(List<string> bs, List<string> i, List<string> rv)
    {
        banners = new List<string>(bs);
        interstitials = new List<string>(i);
        rewardVideos = new List<string>(rv);
    }

    public void Init()
    {
        adHandler = MopubADHandler.inst;
        adHandler.Init(banners, interstitials, rewardVideos, OnInited);
    }

    /// <summary>
    /// Preloading runs before the flag is set, which works because PreLoadADs doesn't check
    /// isSDKInited.
    /// </summary>
    private void OnInited()
    {
        PreLoadADs();
        isSDKInited = true;
    }

    /// <summary>
    /// Each call appends one ADUnit per id and then preloads every unit in the list. Banner units
    /// only change state, since Preload calls the handler only for rewarded and interstitial types.
    /// </summary>
    public void PreLoadADs()
    {
        for (int i = 0; i < banners.Count; i++)
        {
            adunits.Add(new ADUnit(adHandler, banners[i], eADType.BannerAD));
        }

        for (int i = 0; i < interstitials.Count; i++)
        {
            adunits.Add(new ADUnit(adHandler, interstitials[i], eADType.InterstitialAD));
        }

        for (int i = 0; i < rewardVideos.Count; i++)
        {
            adunits.Add(new ADUnit(adHandler, rewardVideos[i], eADType.RewardedVideoAD));
        }

        for (int i = 0; i < adunits.Count; i++)
        {
            adunits[i].Preload();
        }
    }

    public bool IsInited()
    {
        return adHandler.IsInited();
    }

    /// <summary>
    /// Linear search that returns the first unit whose id matches. It throws on an unknown id or
    /// before init, though the public callers check the flag first.
    /// </summary>
    ADUnit GetUnit(string unitId)
    {
        if (isSDKInited)
        {
            for (int i = 0; i < adunits.Count; i++)
            {
                if (adunits[i].unitId.Equals(unitId))
                {
                    return adunits[i];
                }
            }

            throw new Exception("No Such Unit Id:" + unitId);
        }
        else
        {
            throw new Exception("SDK Not Ready!");
        }
    }

    public void PreLoadRewardVideoAD(string unitId)
    {
        if (isSDKInited)
        {
            GetUnit(unitId).Preload();
        }
    }

    public void PreLoadInterstitialAD(string unitId)
    {
        if (isSDKInited)
        {
            GetUnit(unitId).Preload();
        }
    }

    public bool IsRewardADReady(string unitId)
    {
        if (isSDKInited)
        {
            return GetUnit(unitId).IsReady();
        }

        return false;
    }

    public bool IsInterstitialADReady(string unitId)
    {
        if (isSDKInited)
        {
            return GetUnit(unitId).IsReady();
        }

        return false;
    }

    public void ShowBannerAD(string unitId, eBannerADPosition pos)
    {
        if (isSDKInited)
        {
            GetUnit(unitId).Show(pos);
        }
    }

    public void CloseBannerAD(string unitId)
    {
        if (isSDKInited)
        {
            GetUnit(unitId).Close();
        }
    }

    /// <summary>
    /// If the unit isn't Ready, cb gets false at once; otherwise the unit keeps cb until the
    /// handler reports a reward. Before init neither happens and cb is never called.
    /// </summary>
    public void ShowRewardVideoAD(string unitId, Action <bool> cb)
    {
        if (isSDKInited)
        {
            var unit = GetUnit(unitId);
            if (unit.IsReady())
            {
                unit.Show(cb);
            }
            else
            {
                cb(false);
            }
        }
    }

    public void ShowInterstitialAD(string unitId)
    {
        if (isSDKInited)
        {
            var unit = GetUnit(unitId);
            if (unit.IsReady())
            {
                unit.Show();
            }
        }
    }

    /// <summary>
    /// Only unhooks each unit's callbacks from the handler; the unit list itself is kept.
    /// </summary>
    public void Dispose()
    {
        for (int i = 0; i < adunits.Count; i++)
        {
            adunits[i].Dispose();
        }
    }
}
