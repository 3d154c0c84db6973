/*
 * Records the local position, rotation and scale of GameObject hierarchies over time and replays
 * them. Recorder.Record builds one Recorder per root object. Each Recorder holds a RecordStateList
 * per object, and each list samples during SupportBehavior's LateUpdate, keyed by unscaled seconds
 * since recording began. ReplayRecord runs each list from the FixedUpdate list, interpolating
 * between samples and firing recorded event strings. Completions count upward: each list reports
 * to its Recorder, and each Recorder reports to the caller's callback. The event table, the
 * pending event string and the set of already played event keys are static and shared by every
 * Recorder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RecordStateList
{
    /// <summary>
    /// Samples keyed by seconds since Start. A second sample in the same frame would get the same
    /// key, so it is skipped.
    /// </summary>
    public Dictionary<float, RecordFrame> frames = new Dictionary<float, RecordFrame>();
    /// <summary>
    /// Frame keys copied at Play. RefreshFrame scans them in list order and expects ascending
    /// times, which is the order Record adds them.
    /// </summary>
    public List<float> frameKeys = new List<float>();
    /// <summary>
    /// Set when the object is destroyed or Dispose runs; PlayPreframe then ends playback on its
    /// next call.
    /// </summary>
    public bool isDispose = false;
    GameObject go;
    float startRecordTime = 0;
    float startPlayTime = 0;
    float playSpd = 1f;
    bool stoped = false;
    Action endCb = null;
    /// <summary>
    /// Pose captured at Stop or Reset. It is applied once replay time reaches the last key, so it
    /// is the replay's final pose.
    /// </summary>
    RecordFrame lastFrame;
    /// <summary>
    /// Playback clock in scaled seconds. It starts equal to startPlayTime, so their difference is
    /// the elapsed replay time.
    /// </summary>
    float currentTime = 0;

    public RecordStateList(GameObject g)
    {
        go = g;
    }

    public void Start()
    {
        // Gives lastFrame a pose even if Stop later finds the object destroyed; only its position,
        // rotation and scale are read.
        lastFrame = new RecordFrame(Time.unscaledTime - startRecordTime, go.transform.localPosition, go.transform.localRotation, go.transform.localScale, string.Empty);
        startRecordTime = Time.unscaledTime;
        // Takes the first sample now, at offset 0, before the first LateUpdate.
        Record();
        SupportBehavior.inst.m_onLateUpdate.Add(Record);
    }

    public void Record()
    {
        // A destroyed object ends its recording and is marked disposed, so a later replay finishes
        // it at once.
        if (go == null)
        {
            Stop();
            isDispose = true;
            return;
        }
        if (!frames.ContainsKey(Time.unscaledTime - startRecordTime))
        {
            frames.Add(Time.unscaledTime - startRecordTime, new RecordFrame(Time.unscaledTime - startRecordTime, go.transform.localPosition, go.transform.localRotation, go.transform.localScale, string.Empty));
            // A pending event from Recorder.AddEvent is attached to this list's current time
            // offset and then cleared, so only the first list to sample after the call stores it.
            if (!string.IsNullOrEmpty(Recorder.lastEventStr))
            {
                Recorder.allEvents.Add(Time.unscaledTime - startRecordTime, Recorder.lastEventStr);
                Recorder.lastEventStr = string.Empty;
            }
        }
    }

    public void Stop()
    {
        if (go != null)
            lastFrame = new RecordFrame(Time.unscaledTime - startRecordTime, go.transform.localPosition, go.transform.localRotation, go.transform.localScale, string.Empty);
        // Play checks stoped so it does not run Stop a second time, which would overwrite
        // lastFrame with the current pose.
        stoped = true;
        SupportBehavior.inst.m_onLateUpdate.Remove(Record);
    }

    public void Play(Action playEndCb, float spd = 1f)
    {
        if (!stoped)
            Stop();
        endCb = playEndCb;
        playSpd = spd;
        // Replay runs on scaled game time, while recording used unscaled time.
        startPlayTime = Time.time;
        frameKeys = new List<float>(frames.Keys);
        currentTime = startPlayTime;
        // The first step runs immediately; after that, one step runs per FixedUpdate.
        PlayPreframe();
        SupportBehavior.inst.m_onFixedUpdate.Add(PlayPreframe);
    }

    public void SetSpeed(float spd)
    {
        // Unlike Play's spd, this value is clamped to 0..1: 2 becomes 1, and 0 freezes the replay
        // at its current pose.
        playSpd = Mathf.Clamp(spd, 0, 1);
    }

    public void PlayPreframe()
    {
        try
        {
            if (!isDispose)
            {
                // In FixedUpdate, deltaTime is the fixed step. For example, spd 0.5 with a 0.02 s
                // step advances t by 0.01, so a 2 s recording replays over 4 s.
                currentTime += playSpd * Time.deltaTime;
                float t = currentTime - startPlayTime;
                // hasCb is local to this call, so it only stops cb from finishing twice within one
                // step.
                bool hasCb = false;
                Action cb = () =>
                {
                    if (!hasCb)
                    {
                        hasCb = true;
                        SupportBehavior.inst.m_onFixedUpdate.Remove(PlayPreframe);
                        endCb();
                    }
                };
                if (go != null)
                    RefreshFrame(t, frames, () => { cb(); });
                else
                    cb();
            }
            else
            {
                // Disposed lists finish at once, so the Recorder's completion count still
                // advances.
                SupportBehavior.inst.m_onFixedUpdate.Remove(PlayPreframe);
                endCb();
            }
        }
        catch (Exception e)
        {
            // Playback stops here without calling endCb.
            SupportBehavior.inst.m_onFixedUpdate.Remove(PlayPreframe);
            Debug.LogError("!Error!" + e.ToString());
        }
    }

    public void Reset()
    {
        // Re-captures the current pose as the end pose for the next replay. Recorder.Play calls
        // this once all of its lists have finished.
        if (go != null)
            lastFrame = new RecordFrame(Time.unscaledTime - startRecordTime, go.transform.localPosition, go.transform.localRotation, go.transform.localScale, string.Empty);
    }

    public void Dispose()
    {
        SupportBehavior.inst.m_onFixedUpdate.Remove(PlayPreframe);
        SupportBehavior.inst.m_onLateUpdate.Remove(Record);
        frames.Clear();
        lastFrame = default(RecordFrame);
        isDispose = true;
    }

    /// <summary>
    /// Poses the object for replay time t by scanning the keys. An exact match, or a t at or before
    /// the first key, applies that frame. A t between two keys interpolates between them. Reaching
    /// the last key applies lastFrame and calls cb. With no keys, the loop is skipped and lastFrame
    /// is applied without calling cb.
    /// </summary>
    void RefreshFrame(float t, Dictionary<float, RecordFrame> dic, Action cb)
    {
        for (int i = 0; i < frameKeys.Count; i++)
        {
            if (i + 1 < frameKeys.Count)
            {
                if (t == frameKeys[i])
                {
                    go.transform.localPosition = dic[frameKeys[i]].pos;
                    go.transform.localRotation = dic[frameKeys[i]].rot;
                    go.transform.localScale = dic[frameKeys[i]].scale;
                    return;
                }
                else if (frameKeys[i] < t && frameKeys[i + 1] > t)
                {
                    float t1 = frameKeys[i];
                    float t2 = frameKeys[i + 1];
                    RecordFrame f1 = dic[t1];
                    RecordFrame f2 = dic[t2];
                    // r is the fraction of the way from t1 to t2: keys 0.10 and 0.12 with t at
                    // 0.115 give r = 0.75.
                    float r = (t - t1) / (t2 - t1);
                    go.transform.localPosition = f1.pos + (f2.pos - f1.pos) * r;
                    go.transform.localRotation = Quaternion.Lerp(f1.rot, f2.rot, r);
                    go.transform.localScale = f1.scale + (f2.scale - f1.scale) * r;
                    string evtStr = string.Empty;
                    // Events are looked up by every key up to the earlier key of the bracketing
                    // pair, so an event on a key that a replay step jumps over, or lands on
                    // exactly, still fires once.
                    for (int j = 0; j <= i; j++)
                    {
                        if (Recorder.allEvents.TryGetValue(frameKeys[j], out evtStr))
                        {
                            if (!string.IsNullOrEmpty(evtStr) && !Recorder.playedEvents.Contains(frameKeys[j]))
                            {
                                EvtDispatcher.Trigger(Events.RecordEvent, evtStr);
                                Recorder.playedEvents.Add(frameKeys[j]);
                            }
                        }
                    }
                    return;
                }
                else if (t <= frameKeys[0])
                {
                    // Times at or before the first key hold the first recorded pose.
                    go.transform.localPosition = dic[frameKeys[0]].pos;
                    go.transform.localRotation = dic[frameKeys[0]].rot;
                    go.transform.localScale = dic[frameKeys[0]].scale;
                    return;
                }
            }
            else
            {
                // The scan reached the last key without finding a bracketing pair, so t is at or
                // past it and the replay ends on lastFrame.
                go.transform.localPosition = lastFrame.pos;
                go.transform.localRotation = lastFrame.rot;
                go.transform.localScale = lastFrame.scale;
                cb();
                return;
            }
        }
        go.transform.localPosition = lastFrame.pos;
        go.transform.localRotation = lastFrame.rot;
        go.transform.localScale = lastFrame.scale;
    }
}

public class Recorder
{
    public static bool isRecording = false;
    public static float startTime = 0;
    public static List<Recorder> allRecords = new List<Recorder>();
    /// <summary>
    /// Event strings keyed by the sample time offset they were attached to; shared by all lists.
    /// </summary>
    public static Dictionary<float, string> allEvents = new Dictionary<float, string>();
    /// <summary>
    /// Event keys already fired in the current replay.
    /// </summary>
    public static List<float> playedEvents = new List<float>();
    /// <summary>
    /// Event waiting for the next sample; set by AddEvent.
    /// </summary>
    public static string lastEventStr = string.Empty;
    GameObject root;
    public Dictionary<GameObject, RecordStateList> records = new Dictionary<GameObject, RecordStateList>();

    public Recorder(GameObject go)
    {
        root = go;
        Clear();
    }

    public void Clear()
    {
        records.Clear();
        // Each object visited gets a fresh, unstarted list, replacing any earlier one.
        root.IterateGameObject((g) =>
        {
            records.Add(g, new RecordStateList(g));
        });
    }

    public void StartRecord()
    {
        // Starting from fresh lists means no samples from an earlier recording remain.
        Clear();
        foreach (var kv in records)
        {
            kv.Value.Start();
        }
    }

    public void SetSpeed(float spd)
    {
        foreach (var kv in records)
        {
            kv.Value.SetSpeed(spd);
        }
    }

    public void Stop()
    {
        foreach (var kv in records)
        {
            kv.Value.Stop();
        }
    }

    public void Dispose()
    {
        foreach (var kv in records)
        {
            kv.Value.Dispose();
        }
        records.Clear();
        root = null;
    }

    public void Play(float spd, Action cb)
    {
        int cbNum = 0;
        List<GameObject> gs = new List<GameObject>(records.Keys);
        for (int i = 0; i < gs.Count; i++)
        {
            // Removing destroyed objects first keeps records.Count equal to the number of lists
            // that will report back.
            if (gs[i] == null)
                records.Remove(gs[i]);
        }
        // Only the root's own Behaviours are disabled during the replay, not its children's. They
        // are re-enabled when every list finishes.
        Behaviour[] comps = root.GetComponents<Behaviour>();
        for (int i = 0; i < comps.Length; i++)
        {
            comps[i].enabled = false;
        }
        foreach (var kv in records)
        {
            kv.Value.Play(() =>
            {
                // Each list reports once. The last report restores the Behaviours, re-captures end
                // poses and calls cb. With no records, nothing reports and cb is not called.
                cbNum += 1;
                if (cbNum >= records.Count)
                {
                    for (int i = 0; i < comps.Length; i++)
                    {
                        comps[i].enabled = true;
                    }
                    foreach (var kv2 in records)
                    {
                        kv2.Value.Reset();
                    }
                    cb();
                }
            }, spd);
        }
    }

    /// <summary>
    /// Discards all previous recordings and events, then starts one Recorder per object; each list
    /// samples now and then on every LateUpdate.
    /// </summary>
    public static void Record(List<GameObject> objs)
    {
        ClearAllRecords();
        isRecording = true;
        startTime = Time.time;
        for (int i = 0; i < objs.Count; i++)
        {
            var rec = new Recorder(objs[i]);
            allRecords.Add(rec);
            rec.StartRecord();
        }

    }

    public static void StopRecord()
    {
        isRecording = false;
        startTime = 0;
        for (int i = 0; i < allRecords.Count; i++)
        {
            allRecords[i].Stop();
        }
    }

    public static void AddEvent(string evt)
    {
        lastEventStr = evt;
    }

    public static void SetSpd(float spd)
    {
        for (int i = 0; i < allRecords.Count; i++)
        {
            allRecords[i].SetSpeed(spd);
        }
    }

    /// <summary>
    /// Replays every Recorder and calls cb once all have finished; with no Recorders, cb is not
    /// called.
    /// </summary>
    public static void ReplayRecord(float spd, Action cb)
    {
        isRecording = false;
        startTime = 0;
        lastEventStr = string.Empty;
        // Clearing this lets every recorded event fire again during this replay.
        playedEvents.Clear();
        int id = 0;
        for (int i = 0; i < allRecords.Count; i++)
        {
            allRecords[i].Play(spd, () =>
            {
                id += 1;
                if (id == allRecords.Count)
                    cb();
            });
        }
    }

    static void StaticDispose()
    {
        allEvents.Clear();
        allRecords.Clear();
        playedEvents.Clear();
        lastEventStr = string.Empty;
    }

    /// <summary>
    /// Disposes every Recorder before clearing the shared state, so no list keeps sampling or
    /// replaying.
    /// </summary>
    public static void ClearAllRecords()
    {
        isRecording = false;
        for (int i = 0; i < allRecords.Count; i++)
        {
            allRecords[i].Dispose();
        }
        StaticDispose();
    }
}
