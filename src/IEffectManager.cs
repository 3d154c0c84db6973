/*
 * Contract for spawning named effects at a position, optionally self-destroying after a duration
 * that defaults to 2.0, and removing them.
 */
using UnityEngine;

public interface IEffectManager: IBaseManager
{
    void CreateEffect(string name, Vector3 pos, bool autoDestroy, float duation = 2.0f);
    void DestroyEffect(GameObject obj);
}
