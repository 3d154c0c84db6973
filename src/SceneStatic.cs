/*
 * Returns to the start scene: disposes the ribbon factory, increments and saves the stored play
 * counter, then has the scene manager load S1_StartScene, ignoring progress and passing on the
 * caller's optional completion callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
public class SceneStatic 
{
    static Action<float> hg;
    
    static SceneData GetS1Scene()
    {
        SceneData data = new SceneData
        {
            sceneNames = new List<string> { "S1_StartScene" },
        };
        return data;
    }
    
    public static void ChangeGameScene(Action cb = null)
    {
        RibbonFactory.inst.Dispose();
        var save =Mgr.saveMgr.Load<PlayerInfo>();
        save.playTime++;
        Mgr.saveMgr.Save<PlayerInfo>(save);
        Mgr.sceneMgr.ChangeScene(GetS1Scene(), p =>
        {
            return;
        }, cb);
    }
}
