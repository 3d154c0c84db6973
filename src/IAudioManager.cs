/*
 * Contract for playing and stopping music and sounds by name, with volume and on/off controls.
 */
using UnityEngine;

public interface IAudioManager : IBaseManager
{
    void PlayMusic(string name);
    void StopMusic(string name);
    void PlaySound(string name, bool autoDestroy = true);
    void SetVol(float v);
    float GetVol();
    void SetEnable(bool flag);
}
