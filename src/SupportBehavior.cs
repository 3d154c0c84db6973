/*
 * Provides one persistent MonoBehaviour that other code uses as a hub for per-frame callbacks and
 * delayed calls. Callers add actions to the Update, FixedUpdate or LateUpdate lists. They can also
 * schedule a SupportTask, which counts down in unscaled time during Update or in scaled time
 * during FixedUpdate and then runs once. The instance is created on first access and survives
 * scene loads. Once the application starts quitting, the accessor returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class SupportTask
{
    public System.Action m_cb;
    public float m_duration;
    public bool m_unTimeScale;
    public SupportTask(System.Action cb, float f, bool unTimeScale)
    {
        m_cb = cb;
        m_duration = f;
        m_unTimeScale = unTimeScale;
    }
}

public class SupportBehavior : MonoBehaviour
{
    private static SupportBehavior m_inst = null;
    private static bool appDestroyed = false;
    public static SupportBehavior inst
    {
        get
        {
            // Once quitting has begun, no new object is created and callers receive null.
            if (appDestroyed)
                return null;
            else if (m_inst == null)
            {
                GameObject go = new GameObject("SupBehavior");
                m_inst = go.AddComponent<SupportBehavior>();
                DontDestroyOnLoad(go);
            }
            return m_inst;
        }
    }

    void Awake()
    {
        m_inst = this;
    }

    public List<System.Action> m_onUpdate = new List<System.Action>();
    public List<System.Action> m_onFixedUpdate = new List<System.Action>();
    public List<System.Action> m_onLateUpdate = new List<System.Action>();
    public List<SupportTask> m_cbs = new List<SupportTask>();

    void Update()
    {
        // Count is read on each pass, so an action added while the loop runs also runs this frame.
        // Removing an action shifts later ones down by one index.
        for (int i = 0; i < m_onUpdate.Count; i++)
        {
            m_onUpdate[i]();
        }
        if (m_cbs.Count > 0)
        {
            // Walks backwards and rechecks the index because a callback may remove tasks and
            // shrink the list.
            for (int i = m_cbs.Count - 1; i > -1; i--)
            {
                if (i >= m_cbs.Count)
                {
                    continue;
                }
                var sp = m_cbs[i];
                if (sp.m_unTimeScale)
                {
                    sp.m_duration -= Time.unscaledDeltaTime;
                    if (sp.m_duration <= 0)
                    {
                        sp.m_cb();
                        if (m_cbs.Contains(sp))
                        {
                            m_cbs.Remove(sp);
                        }
                        // RemoveCb also drops any other task scheduled with the same delegate,
                        // even one that is not yet due.
                        RemoveCb(sp.m_cb);
                    }
                }
            }
        }
    }

    void FixedUpdate()
    {
        for (int i = 0; i < m_onFixedUpdate.Count; i++)
        {
            m_onFixedUpdate[i]();
        }
        if (m_cbs.Count > 0)
        {
            for (int i = m_cbs.Count - 1; i > -1; i--)
            {
                if (i >= m_cbs.Count)
                {
                    continue;
                }
                var sp = m_cbs[i];
                if (!sp.m_unTimeScale)
                {
                    // In FixedUpdate, Time.deltaTime is the fixed step, so these tasks count
                    // scaled time and stall while the time scale is 0.
                    sp.m_duration -= Time.deltaTime;
                    if (sp.m_duration <= 0)
                    {
                        sp.m_cb();
                        if (m_cbs.Contains(sp))
                        {
                            m_cbs.Remove(sp);
                        }
                        RemoveCb(sp.m_cb);
                    }
                }
            }
        }
    }

    void LateUpdate()
    {
        for (int i = 0; i < m_onLateUpdate.Count; i++)
        {
            m_onLateUpdate[i]();
        }
    }

    /// <summary>
    /// s is the number of seconds until cb runs. unscaleTime selects the Update countdown;
    /// otherwise the FixedUpdate countdown is used.
    /// </summary>
    public void AddCbAfter(float s, System.Action cb, bool unscaleTime = false)
    {
        m_cbs.Add(new SupportTask(cb, s, unscaleTime));
    }
    public void RemoveCb(System.Action cb)
    {
        for (int i = m_cbs.Count - 1; i > -1; i--)
        {
            if (m_cbs[i].m_cb == cb)
            {
                m_cbs.RemoveAt(i);
            }
        }
    }
    private void OnApplicationQuit()
    {
        appDestroyed = true;
    }
}
