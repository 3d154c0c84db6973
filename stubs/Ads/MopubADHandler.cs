// Stand-in for the MoPub-backed ad handler (MopubADHandler, a BaseADHandler over the MoPub SDK). No
// network: init calls back at once; every requested ad finishes loading one frame later (never inside
// the call that asked, since ADUnit marks itself Loading after asking); showing a loaded rewarded
// video reports shown at once, then reward and close one frame later; an interstitial reports shown
// at once and close a frame later; banners only keep what is shown. Each shown ad writes a log line.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MopubADHandler : BaseADHandler
{
	static MopubADHandler instance;

	/// <summary>The handler on its own hidden object that survives scene loads (made on first use).</summary>
	public static MopubADHandler inst
	{
		get
		{
			if (instance == null)
			{
				var go = new GameObject("MopubADHandler");
				UnityEngine.Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<MopubADHandler>();
			}
			return instance;
		}
	}

	/// <summary>Units whose ad is loaded and not shown yet.</summary>
	readonly HashSet<string> loadedUnits = new HashSet<string>();
	/// <summary>Banner units on screen and where.</summary>
	readonly Dictionary<string, eBannerADPosition> shownBanners = new Dictionary<string, eBannerADPosition>();

	readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

	public override void Init(List<string> bUnits, List<string> iUnits, List<string> rUnits, Action initCb)
	{
		base.Init(bUnits, iUnits, rUnits, initCb);
		isInited = true;
		Debug.Log("MoPub: SDK initialized");
		if (onInitCb != null) onInitCb();
	}

	public override bool IsInited()
	{
		return isInited;
	}

	public override bool IsADReady(string unitId)
	{
		return loadedUnits.Contains(unitId);
	}

	public override void PreLoadRewardVideoAD(string unitId)
	{
		Load(unitId);
	}

	public override void PreLoadInterstitialAD(string unitId)
	{
		Load(unitId);
	}

	public override void ShowRewardVideoAD(string unitId)
	{
		if (!Show(unitId, "rewarded video")) return;
		NextFrame(() =>
		{
			TriggerAdReceiveReward(unitId, true);
			TriggerAdClose(unitId);
		});
	}

	public override void ShowInterstitialAD(string unitId)
	{
		if (Show(unitId, "interstitial")) NextFrame(() => TriggerAdClose(unitId));
	}

	public override void ShowBannerAD(eBannerADPosition pos, string unitId)
	{
		shownBanners[unitId] = pos;
		Debug.Log("MoPub: banner " + unitId + " shown at " + pos);
	}

	public override void CloseBannerAD(string unitId)
	{
		if (shownBanners.Remove(unitId)) Debug.Log("MoPub: banner " + unitId + " closed");
	}

	public override void Dispose()
	{
		pending.Clear();
		loadedUnits.Clear();
		shownBanners.Clear();
	}

	void Load(string unitId)
	{
		NextFrame(() =>
		{
			loadedUnits.Add(unitId);
			TriggerAdLoad(unitId, true);
		});
	}

	/// <summary>Reports shown (true when the unit had an ad loaded, which it uses up).</summary>
	bool Show(string unitId, string kind)
	{
		if (!loadedUnits.Remove(unitId))
		{
			Debug.Log("MoPub: " + kind + " " + unitId + " is not loaded");
			TriggerAdShow(unitId, false);
			return false;
		}
		Debug.Log("MoPub: " + kind + " shown: " + unitId);
		TriggerAdShow(unitId, true);
		return true;
	}

	void NextFrame(Action a)
	{
		pending.Add(new KeyValuePair<int, Action>(Time.frameCount, a));
	}

	void Update()
	{
		int now = Time.frameCount;
		var due = pending.FindAll(p => p.Key < now);
		pending.RemoveAll(p => p.Key < now);
		foreach (var p in due)
		{
			try { p.Value(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}
