/*
 * Contract for a resource cache that preloads asset bundles grouped by asset type, looks up or
 * unloads resources by name, and reports loading progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public interface ICacheManager : IBaseManager
{
    void PreLoadAssetBundle(Dictionary<eAssetType, List<string>> resources);
    UnityEngine.Object GetResource(string name);
    void UnLoadResource(string name);
    bool IsLoadingAsset();
    float GetLoadingProgress();
}
