using UnityEngine;

/// <summary>
/// Component singleton: Instance() returns the live one in the scene, or creates a GameObject
/// named after T carrying it. A destroyed instance is replaced on the next call.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    protected static T instance;

    public static T Instance()
    {
        if (instance == null)
        {
            T[] found = FindObjectsOfType<T>();
            instance = found.Length > 0 ? found[0] : new GameObject(typeof(T).Name).AddComponent<T>();
        }
        return instance;
    }
}
