/*
 * Shared lifecycle extended by the manager interfaces: Init, an initialized check, and Dispose.
 */
using UnityEngine;

public interface IBaseManager
{
    void Init();
    bool IsInited();
    void Dispose();
}
