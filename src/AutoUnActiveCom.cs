using UnityEngine;

/// <summary>
/// Deactivates its GameObject destroySec seconds (game time) after it was last enabled, so pooled
/// pop-ups hide themselves and can be reused.
/// </summary>
public class AutoUnActiveCom : MonoBehaviour
{
    public float destroySec = 1f;
    private float activeSec;

    void OnEnable()
    {
        activeSec = 0;
    }

    void Update()
    {
        activeSec += Time.deltaTime;
        if (activeSec >= destroySec)
            gameObject.SetActive(false);
    }
}
