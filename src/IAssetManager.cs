/*
 * Contract for loading assets asynchronously through the SD-prefixed methods, which report
 * progress as a float and deliver the result by callback, or synchronously from Resources by type
 * and name.
 */
using UnityEngine.Networking;
using UnityEngine;
using System;

public interface IAssetManager : IBaseManager
{
    /// <summary>
    /// The general loader hands back the raw UnityWebRequest and leaves conversion to the caller;
    /// the typed loaders below deliver a Texture2D, AssetBundle, AudioClip or string.
    /// </summary>
    void LoadFromSD(eAssetType type, string name, Action<UnityWebRequest> callback, Action<float> progressCb);
    void LoadTextureFromSD(string name, Action<Texture2D> callback, Action<float> progressCb);
    void LoadAssetBundleFromSD(string name, Action<AssetBundle> callback, Action<float> progressCb);
    void LoadAudioFromSD(string name, Action<AudioClip> callback, Action<float> progressCb);
    void LoadTxtFromSD(string name, Action<string> callback, Action<float> progressCb);
    T LoadFromResource<T>(eAssetType type, string name) where T : UnityEngine.Object;
}
