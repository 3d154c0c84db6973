using UnityEngine;

/// <summary>
/// A ballistic arc under gravity g (pulling along -y) that leaves start and reaches target after
/// sec seconds.
/// </summary>
public class Radar
{
    public Vector3 start;
    public Vector3 velocity;
    public float sec;
    public float gravity;

    public Radar(Vector3 s, Vector3 t, float time, float g)
    {
        start = s;
        sec = time;
        gravity = g;
        // Straight-line speed plus the upward part gravity takes back over the flight.
        velocity = (t - s) / time + new Vector3(0, 0.5f * g * time, 0);
    }

    public float GetFullTime()
    {
        return sec;
    }

    /// <summary>
    /// Position t seconds after leaving start; past the end the arc goes on falling.
    /// </summary>
    public Vector3 GetPointAt(float t)
    {
        return start + velocity * t + new Vector3(0, -0.5f * gravity * t * t, 0);
    }

    /// <summary>
    /// Time at which the arc comes down through height y (the later crossing); for a height above
    /// the top of the arc, the time of the top.
    /// </summary>
    public float GetSecAroundY(float y)
    {
        float a = -0.5f * gravity, b = velocity.y, c = start.y - y;
        if (Mathf.Abs(a) < 1e-6f)
            return Mathf.Abs(b) < 1e-6f ? 0 : -c / b;
        float d = b * b - 4 * a * c;
        if (d < 0)
            return -b / (2 * a);
        float r = Mathf.Sqrt(d);
        return Mathf.Max((-b + r) / (2 * a), (-b - r) / (2 * a));
    }
}
