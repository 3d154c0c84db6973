/*
 * Sends HTTP requests as coroutines running on the SupportBehavior instance and reports the result
 * through callbacks. IsInited just checks that this instance exists. A request whose error is null
 * and whose status is 200 passes its body text to cb; when error is set, errCb receives that
 * error. The request is disposed once it completes.
 */
using System;
using System.Collections;
using CFramework;
using UnityEngine;
using UnityEngine.Networking;

public class WebManager : IWebManager
{
    public WebManager() { }
    public void Init()
    {

    }

    public bool IsInited()
    {
        return SupportBehavior.inst != null;
    }

    public void Dispose()
    {
        SupportBehavior.inst.StopCoroutine("SendReq");
    }


    public void SendWebRequest(string url, Action<string> cb, Action<string> errCb)
    {
        //先构造一个webrequest请求
        UnityWebRequest uwr = new UnityWebRequest(url);
        // A UnityWebRequest built from only a URL uses GET; the buffer handler keeps the body so
        // it can be read as text.
        uwr.downloadHandler = new DownloadHandlerBuffer();
        //等待接受返回
        SupportBehavior.inst.StartCoroutine(SendReq(uwr, cb, errCb));
    }

    public void SendWebRequest(UnityWebRequest req, Action<string> cb, Action<string> errCb)
    {
        //等待接受返回
        SupportBehavior.inst.StartCoroutine(SendReq(req, cb, errCb));
    }

    private IEnumerator SendReq(UnityWebRequest req, Action<string> cb, Action<string> errCb)
    {
        yield return req.SendWebRequest();
        if (req.error != null)
        {
            // Any other status without an error calls neither callback.
            errCb.Invoke(req.error);
        }
        else
        {
            //是纯文本
            if (req.responseCode == 200)
            {
                //回调
                cb.Invoke(req.downloadHandler.text);
            }
        }
        req.Dispose();
    }
}
