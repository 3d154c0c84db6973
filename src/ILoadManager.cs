/*
 * Contract for downloading files from URLs to save paths and loading local files by asset type.
 * Each comes in single and list forms with progress and error callbacks, plus stop methods keyed
 * by URL or path.
 */
using System;
using System.Collections.Generic;

public interface ILoadManager : IBaseManager
{
    void LoadFromWeb(string url, string savePath, Action<float> progressCb, Action<string> cb, Action<string> errCb);
    /// <summary>
    /// The list overloads pair entries by position, so the url and savePath lists are parallel.
    /// </summary>
    void LoadFromWeb(List<string> url, List<string> savePath, Action<float> progressCb, Action<List<string>> cb, Action<string> errCb);
    void StopLoadFromWeb(string url);
    void StopLoadFromWeb(List<string> url);

    void LoadFromLocal(string path, eAssetType type, Action<float> progressCb, Action<object> cb, Action<string> errCb);
    void LoadFromLocal(List<string> paths, List<eAssetType> types, Action<float> progressCb, Action<List<object>> cb, Action<string> errCb);
    void StopLoadFromLocal(string url);
    void StopLoadFromLocal(List<string> url);
}
