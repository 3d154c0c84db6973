/*
 * Base MonoBehaviour through which ADUnits reach an ad SDK. It stores copies of the unit id lists
 * and keeps four lists of subscriber callbacks. Its Trigger methods send each event to all
 * subscribers, which filter by unit id. The SDK-facing methods are empty virtuals, and IsInited
 * and IsADReady return true, so a subclass overrides them to do real work.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseADHandler : MonoBehaviour
{
	public bool isInited;
	public List<string> bannerUnits;
	public List<string> interstitialUnits;
	public List<string> rewardUnits;
	public List<ADUnit> ads;

	/// <summary>
	/// One subscriber list per event; every ADUnit adds its own methods, so each subscriber sees
	/// every unit's events.
	/// </summary>
	public List<Action<string, bool>> adShowCbs = new List<Action<string, bool>>();
	public List<Action<string, bool>> adLoadedCbs = new List<Action<string, bool>>();
	public List<Action<string, bool>> adRewardReceiveCbs = new List<Action<string, bool>>();
	public List<Action<string>> adCloseCbs = new List<Action<string>>();

	public Action onInitCb;

	/// <summary>
	/// Stores copies and the callback but never invokes it; a subclass must call onInitCb when
	/// ready, which is what lets ADManager build its units.
	/// </summary>
	public virtual void Init(List<string> bUnits,List<string> iUnits,List<string> rUnits, Action initCb)
    {
		bannerUnits = new List<string>(bUnits);
		interstitialUnits = new List<string>(iUnits);
		rewardUnits = new List<string>(rUnits);
		onInitCb = initCb;
    }

	/// <summary>
	/// Contains uses delegate equality (same target and method), so one ADUnit can't subscribe the
	/// same method twice; the other Add methods work the same way.
	/// </summary>
	public virtual void AddShownCb(Action<string, bool> cb)
    {
		if (!adShowCbs.Contains(cb))
		{
			adShowCbs.Add(cb);
		}
	}

	public virtual void AddLoadedCb(Action<string, bool> cb)
    {
		if (!adLoadedCbs.Contains(cb))
		{
			adLoadedCbs.Add(cb);
		}
	}

	public virtual void AddRewardReceivedCb(Action<string, bool> cb)
    {
		if (!adRewardReceiveCbs.Contains(cb))
		{
			adRewardReceiveCbs.Add(cb);
		}
	}

	public virtual void AddCloseCb(Action<string> cb)
    {
		if (!adCloseCbs.Contains(cb))
		{
			adCloseCbs.Add(cb);
		}
	}

	public virtual void RemoveShownCb(Action<string, bool> cb)
    {
		adShowCbs.Remove(cb);
    }

	public virtual void RemoveLoadedCb(Action<string, bool> cb)
	{
		adLoadedCbs.Remove(cb);
	}

	public virtual void RemoveRewardReceivedCb(Action<string, bool> cb)
	{
		adRewardReceiveCbs.Remove(cb);
	}

	public virtual void RemoveCloseCb(Action<string> cb)
	{
		adCloseCbs.Remove(cb);
	}

	/// <summary>
	/// The Trigger methods are what a subclass calls when its SDK reports an event; each loops over
	/// the current list in subscription order.
	/// </summary>
	public virtual void TriggerAdLoad(string unitId, bool flag)
    {
		for (int i = 0; i < adLoadedCbs.Count; i++)
		{
			adLoadedCbs[i](unitId, flag);
		}
		
	}

	public virtual void TriggerAdShow(string unitId, bool flag)
	{
		for (int i = 0; i < adShowCbs.Count; i++)
		{
			adShowCbs[i](unitId, flag);
		}
		
	}

	public virtual void TriggerAdClose(string unitId)
    {
		for (int i = 0; i < adCloseCbs.Count; i++)
		{
			adCloseCbs[i](unitId);
		}
		
	}

	public virtual void TriggerAdReceiveReward(string unitId, bool flag)
    {
		for (int i = 0; i < adRewardReceiveCbs.Count; i++)
		{
			adRewardReceiveCbs[i](unitId, flag);
		}
		
	}

	/// <summary>
	/// Base defaults: readiness checks return true, and the SDK calls below do nothing unless
	/// overridden.
	/// </summary>
	public virtual bool IsInited()
    {
		return true;
    }

	public virtual void PreLoadRewardVideoAD(string unitId)
    {

    }

	public virtual void PreLoadInterstitialAD(string unitId)
	{

	}

	public virtual void CloseBannerAD(string unitId)
    {

    }

	public virtual void ShowRewardVideoAD(string unitId)
    {

    }

	public virtual void ShowBannerAD(eBannerADPosition pos,string unitId)
    {

	}

	public virtual void ShowInterstitialAD(string unitId)
	{

	}

	public virtual bool IsADReady(string unitId)
    {
		return true;
    }

	public virtual void Dispose()
    {

    }
}
