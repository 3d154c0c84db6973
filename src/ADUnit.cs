/*
 * Tracks one ad unit id's load state and drives loading and showing through a shared
 * BaseADHandler. It subscribes four event methods to that handler, and each method ignores events
 * for other ids. Banners start Ready; other types start Loading and wait for a loaded event.
 * Failed loads are retried a limited number of times before the unit settles in LoadFail, after
 * which Preload no longer does anything. Interstitials start the next load when shown, rewarded
 * videos when closed, and the reward callback fires only once.
 */
using System;

public class ADUnit
{
    public string unitId;
    public eADUnitState state;
    public eADType adType;

    public Action onCloseCb;
    public Action<bool> onReceiveRewardCb;

    private BaseADHandler handler;
    /// <summary>
    /// Retry budget: each failed load spends one retry, counting 10 down to 0 over ten failures, so
    /// the 11th failure in a row reaches Reload with 0 and sets LoadFail.
    /// </summary>
    private int loadfailTime = 10;

    public ADUnit(BaseADHandler hdr, string id, eADType t)
    {
        handler = hdr;
        unitId = id;
        adType = t;
        // Banners need no preload, so they start Ready.
        state = adType == eADType.BannerAD ? eADUnitState.Ready : eADUnitState.Loading;

        // Method-group delegates on this instance compare equal to the ones passed in Dispose, so
        // the handler's Remove calls find them.
        handler.AddShownCb(OnShow);
        handler.AddLoadedCb(OnLoaded);
        handler.AddRewardReceivedCb(OnRewardReceive);
        handler.AddCloseCb(OnADClose);
    }

    public void Dispose()
    {
        handler.RemoveShownCb(OnShow);
        handler.RemoveLoadedCb(OnLoaded);
        handler.RemoveRewardReceivedCb(OnRewardReceive);
        handler.RemoveCloseCb(OnADClose);
    }

    /// <summary>
    /// A failed show sets LoadFail, which also blocks every later Preload. A successful
    /// interstitial show starts loading the next ad at once.
    /// </summary>
    void OnShow(string id, bool flag)
    {
        if (id.Equals(unitId))
        {
            if (flag)
            {
                state = eADUnitState.Showing;
                if (adType == eADType.InterstitialAD)
                {
                    Preload();
                }
            }
            else
            {
                state = eADUnitState.LoadFail;
            }
        }
    }

    void OnLoaded(string id, bool flag)
    {
        if (id.Equals(unitId))
        {
            if (flag)
            {
                state = eADUnitState.Ready;
            }
            else
            {
                if (loadfailTime < 0)
                {
                    state = eADUnitState.LoadFail;
                }
                else
                {
                    Reload();
                }
            }
        }
    }

    /// <summary>
    /// Banners count as ready whatever their state, so a Preload that sets them to Loading doesn't
    /// hide them.
    /// </summary>
    public bool IsReady()
    {
        if (adType == eADType.BannerAD)
            return true;
        return state == eADUnitState.Ready;
    }

    void Reload()
    {
        if (loadfailTime > 0)
        {
            loadfailTime--;
            Preload();
        }
        else
        {
            state = eADUnitState.LoadFail;
        }
    }
    
    /// <summary>
    /// One-shot: the callback is cleared after the first matching reward event, so later events for
    /// this id are ignored until Show stores a new one.
    /// </summary>
    void OnRewardReceive(string id, bool flag)
    {
        if (id.Equals(unitId) && onReceiveRewardCb != null)
        {
            onReceiveRewardCb(flag);
            onReceiveRewardCb = null;
        }
    }

    /// <summary>
    /// Rewarded videos start loading the next ad when closed; interstitials do this on show
    /// instead.
    /// </summary>
    void OnADClose(string id)
    {
        if (id.Equals(unitId))
        {
            if (onCloseCb != null)
            {
                onCloseCb();
            }

            if (adType == eADType.RewardedVideoAD)
            {
                Preload();
            }
        }
    }

    /// <summary>
    /// Nothing resets LoadFail, so once set, the unit stops loading for good. A banner only moves
    /// to Loading, with no handler call.
    /// </summary>
    public void Preload()
    {
        if (state != eADUnitState.LoadFail)
        {
            if (adType == eADType.RewardedVideoAD)
            {
                handler.PreLoadRewardVideoAD(unitId);
            }
            else if (adType == eADType.InterstitialAD)
            {
                handler.PreLoadInterstitialAD(unitId);
            }

            state = eADUnitState.Loading;
        }
    }

    /// <summary>
    /// Does nothing unless this is a Ready rewarded video. cb is stored before the handler shows
    /// the ad, so a reward event can reach it.
    /// </summary>
    public void Show(Action<bool> cb)
    {
        if (adType == eADType.RewardedVideoAD && state == eADUnitState.Ready)
        {
            onReceiveRewardCb = cb;
            handler.ShowRewardVideoAD(unitId);
        }
    }

    public void Show(eBannerADPosition aDPosition)
    {
        if (adType == eADType.BannerAD)
        {
            handler.ShowBannerAD(aDPosition, unitId);
        }
    }

    public void Show()
    {
        if (adType == eADType.InterstitialAD && state == eADUnitState.Ready)
        {
            handler.ShowInterstitialAD(unitId);
        }
    }

    public void Close()
    {
        if (adType == eADType.BannerAD)
        {
            handler.CloseBannerAD(unitId);
        }
    }
}
