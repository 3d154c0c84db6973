/*
 * Contract for an ad manager that preloads, checks, shows and closes rewarded video, interstitial
 * and banner ads, each addressed by a unit id string.
 */
using System;

namespace CFramework
{
    public interface IADManager : IBaseManager
    {
        void PreLoadRewardVideoAD(string unitId);
        void PreLoadInterstitialAD(string unitId);
        bool IsRewardADReady(string unitId);
        bool IsInterstitialADReady(string unitId);
        BaseADHandler WaterfallSelectAD(string unitId);
        void ShowBannerAD(string unitId, eBannerADPosition pos);
        void CloseBannerAD(string unitId);
        /// <summary>
        /// The outcome reaches the caller as a bool through the callback, not as a return value.
        /// </summary>
        void ShowRewardVideoAD(string unitId, System.Action<bool> cb);
        void ShowInterstitialAD(string unitId);
    }
}
