/*
 * Contract for sending web requests, either by URL or as a prebuilt UnityWebRequest, returning a
 * string or an error string through callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public interface IWebManager: IBaseManager
{
    void SendWebRequest(string url, Action<string> cb, Action<string> errCb);
    void SendWebRequest(UnityWebRequest req, Action<string> cb, Action<string> errCb);
}
