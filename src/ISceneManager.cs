/*
 * Contract for switching scenes by SceneData, by name, or by a list of names, reporting progress
 * and signalling completion through callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public interface ISceneManager : IBaseManager
{
    void ChangeScene(SceneData scene, Action<float> progressCb, Action finishCb);
    void ChangeScene(string scene, Action<float> progressCb, Action finishCb);
    void ChangeScene(List<string> scene, Action<float> progressCb, Action finishCb);
}
