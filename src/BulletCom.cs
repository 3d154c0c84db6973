using UnityEngine;

/// <summary>
/// A pooled bullet. BulletFactory sets speed (world units per second) and direction; it flies on
/// unscaled time times AppStatic.bulletTimeScale, so slow motion leaves it at full speed and a pause
/// stops it. A ball it hits calls Dispose; leaving the camera's view disposes it too. Dispose hands
/// it back to its pool (BulletFactory.UnSpawn).
/// </summary>
public class BulletCom : MonoBehaviour
{
    public float speed;
    public Vector3 direction;

    void Awake()
    {
        tag = Const.BULLET_TAG;
    }

    void Update()
    {
        transform.position += direction.normalized * speed * Time.unscaledDeltaTime * AppStatic.bulletTimeScale;
        if (IsOutOfScreen())
            Dispose();
    }

    bool IsOutOfScreen()
    {
        Camera cam = Camera.main;
        if (cam == null) return false;
        Vector3 min = cam.ScreenToWorldPoint(Vector3.zero);
        Vector3 max = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        Vector3 p = transform.position;
        return p.x < min.x || p.x > max.x || p.y < min.y || p.y > max.y;
    }

    public void Dispose()
    {
        BulletFactory.UnSpawn(transform);
    }
}
