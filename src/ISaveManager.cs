/*
 * Contract for saving any value and loading one by type; the loaded type needs a parameterless
 * constructor.
 */
using UnityEngine;

public interface ISaveManager : IBaseManager
{
    void Save<T>(T data);
    T Load<T>() where T : new();
}
