/*
 * Replaces a local file with a fresh copy downloaded from a web address, using a load manager
 * passed in at construction. Any existing file is deleted first, then LoadFromWeb is asked to
 * fetch webPath into localPath, with progress, completion and error each reported through the
 * caller's callbacks.
 */
using System;
using System.IO;
using UnityEngine;

namespace CFramework
{
    public class UpdateFile
    {
        private string localPath; //本地地址
        private string webPath; //网络地址
        private ILoadManager loadMgr;

        public UpdateFile(ILoadManager _loadMgr, string l, string w)
        {
            localPath = l;
            webPath = w;
            loadMgr = _loadMgr;
        }

        public void UpdateLocalFile(Action callback, Action<float> progressCb, Action<string> errCb)
        {
            //需要从web端拉去文件流，修改本地bytes
            //通过id名称拿到本地文件(路径+文件名)，替换成最新的bytes
            FileInfo t = new FileInfo(localPath);
            //如果本地存在已经读取过的文件，先删除
            if (!t.Exists)
            {
                Debug.Log("not found!!!!");
            }
            else
            {
                // The previous copy is removed before the download starts and is not restored if
                // errCb is later called.
                File.Delete(localPath);
            }
            //调用LoadManager等待文件加载完成的 协程, callback为加载完成后的回调函数
            loadMgr.LoadFromWeb(webPath, localPath, progressCb, (p) =>
            {
                Debug.Log("文件已更新：" + webPath + "--更新到" + p);
                //调用回调函数
                callback();
            }, errCb);
        }
    }
}
