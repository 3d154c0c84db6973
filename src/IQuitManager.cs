/*
 * Contract adding a single QuitApp call to the base manager lifecycle.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IQuitManager : IBaseManager
{
    void QuitApp();
}
