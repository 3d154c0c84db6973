using UnityEngine;

/// <summary>
/// One recorded pose of an object: its local transform at a time (seconds since recording began),
/// with an optional event name.
/// </summary>
public struct RecordFrame
{
    public float time;
    public Vector3 pos;
    public Quaternion rot;
    public Vector3 scale;
    public string evt;

    public RecordFrame(float t, Vector3 p, Quaternion r, Vector3 s, string e)
    {
        time = t;
        pos = p;
        rot = r;
        scale = s;
        evt = e;
    }
}
