/*
 * Builds every manager, handing the shared asset, cache and load managers to the ones that need
 * them, and calls Init on each in list order. It then polls their IsInited each frame on
 * SupportBehavior until all are ready, and only then runs the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CFramework;

/// <summary>
/// The game's managers, reachable statically. Init builds and starts them all and calls back once
/// every one reports IsInited.
/// </summary>
public class Mgr
{
    public static readonly Mgr inst = new Mgr();

    public static IAssetManager assetMgr;
    public static ICacheManager cacheMgr;
    public static ILoadManager loadMgr;
    public static SaveManager saveMgr;
    public static UIManager uiMgr;
    public static CFramework.SceneManager sceneMgr;
    public static StaticProtoDataManager protoMgr;
    public static ILocalizationManager localizationMgr;
    public static IAudioManager audioMgr;
    public static WebManager webMgr;

    private List<IBaseManager> managers = new List<IBaseManager>();

    private Mgr() { }

    public void Init(Action cb)
    {
        assetMgr = new AssetManager();
        cacheMgr = new CacheManager(assetMgr);
        loadMgr = new LoadManager();
        SaveFactory saveFty = new SaveFactory();
        saveFty.Register<PlayerInfo>("PlayerInfo.json");
        saveFty.Register<PlayerRecordInfo>("PlayerRecordInfo.json");
        saveMgr = new SaveManager(loadMgr, saveFty);
        uiMgr = new UIManager(assetMgr, cacheMgr, Const.UITYPE);
        sceneMgr = new CFramework.SceneManager(cacheMgr);
        protoMgr = new StaticProtoDataManager();
        localizationMgr = new LocalizationManager(assetMgr, Const.APP_LANG);
        audioMgr = new AudioManager(assetMgr);
        webMgr = new WebManager();
        // Init runs in this order, so assetMgr is started before the managers that were built on
        // it.
        managers = new List<IBaseManager> { assetMgr, cacheMgr, loadMgr, saveMgr, uiMgr, sceneMgr, protoMgr, localizationMgr, audioMgr, webMgr };
        foreach (IBaseManager m in managers)
            m.Init();
        // StartCoroutine runs WaitInited up to its first yield at once, so if everything is
        // already ready, cb runs before Init returns.
        SupportBehavior.inst.StartCoroutine(WaitInited(cb));
    }

    public bool IsInited()
    {
        // Count > 0 keeps this false before Init, because TrueForAll on an empty list is true.
        return managers.Count > 0 && managers.TrueForAll(m => m.IsInited());
    }

    private IEnumerator WaitInited(Action cb)
    {
        // If some manager never reports ready, this loops each frame and cb never runs.
        while (!IsInited())
            yield return null;
        if (cb != null)
            cb();
    }
}
