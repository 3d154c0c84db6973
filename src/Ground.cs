using UnityEngine;

/// <summary>
/// A ground surface: the endless plane through this object's position whose normal is its up
/// axis (flat unless the object is tilted).
/// </summary>
public class Ground : MonoBehaviour
{
    /// <summary>
    /// Height of the surface under pos (x and z of pos; its y is ignored).
    /// </summary>
    public float GetYByPos(Vector3 pos)
    {
        Vector3 o = transform.position;
        Vector3 n = transform.up;
        if (Mathf.Abs(n.y) < 1e-4f)
            return o.y;
        return o.y - (n.x * (pos.x - o.x) + n.z * (pos.z - o.z)) / n.y;
    }
}
