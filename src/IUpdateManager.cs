/*
 * Contract for checking local files, returning a list of UpdateFile entries, and for checking and
 * updating files with progress, completion and error callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.Networking;

public interface IUpdateManager : IBaseManager
{
    void CheckAllLocalFiles(Action<List<CFramework.UpdateFile>> finishCb, Action<string> errorCb);
    void CheckAndUpdateFiles(Action finishCb, Action<float> progressCb, Action<string> errorCb);
}
