/*
 * Keeps its GameObject alive across scene loads from Awake.
 */
using UnityEngine;

public class DontDestroyCom : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
