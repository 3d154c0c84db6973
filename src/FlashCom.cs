/*
 * Draws a jagged lightning line from a source transform to a ball with a LineRenderer, and damages
 * the ball on a fixed tick. Start must run after from and to are assigned, since it sizes the hit
 * marker from the ball. Start also shapes the width curve and builds the first path. Each frame
 * the two ends follow their targets, while the middle points are re-randomized and the ball is hit
 * only every 0.05 seconds, so the bolt flickers at that rate.
 */
using UnityEngine;

public class FlashCom : MonoBehaviour
{
    public Transform from;
    public BallCom to;
    public GameObject hitPoint;
    public GameObject startPoint;
    /// <summary>
    /// Number of line points, including both ends; the width curve divides by vectorCount - 1, so
    /// this must be at least 2.
    /// </summary>
    public int vectorCount = 6;

    private LineRenderer lineRender;
    private Vector3[] positions;
    private float lastRefreshSec;
    private float ballRadius;
    private const float REFRESH_SEC = 0.05F;

    void Start()
    {
        gameObject.layer = LayerMask.NameToLayer("UI");
        hitPoint = transform.Find("hitpoint").gameObject;
        hitPoint.transform.localScale = to.transform.localScale * 1.8f;
        startPoint = transform.Find("startpoint").gameObject;
        positions = new Vector3[vectorCount];
        lineRender = GetComponent<LineRenderer>();
        lineRender.positionCount = vectorCount;
        // Width rises from 0.5 at the start to full at 10% of the line; the third key sits at the
        // end of the first segment, which is 0.2 with 6 points.
        Keyframe koA = new Keyframe(0, 0.5f);
        Keyframe koB = new Keyframe(0.1f, 1f);
        Keyframe koC = new Keyframe(1f / (vectorCount - 1), 1f);
        lineRender.widthCurve = new AnimationCurve(koA, koB, koC);
        RefreshFlash();
    }

    void Update()
    {
        // A destroyed ball compares equal to null in Unity, so the flash ends along with its
        // target.
        if (to == null)
        {
            GameObject.Destroy(gameObject);
            return;
        }
        positions[0] = GetFromPoint();
        positions[vectorCount - 1] = GetToPos();
        // The ends are updated every frame, but interior jitter, marker rotation and the hit run
        // at most once per 0.05 s, so BeHit is called about 20 times a second at any higher frame
        // rate.
        if (Time.time - lastRefreshSec >= REFRESH_SEC)
        {
            lastRefreshSec = Time.time;
            RefreshFlash();
            RefreshStartPoint();
            RefreshHitPoint();
            //检测碰撞
            to.BeHit(GetToPos());
        }
        startPoint.transform.position = from.position;
        hitPoint.transform.position = to.transform.position;
        lineRender.SetPositions(positions);
    }

    private Vector3 GetToPos()
    {
        // The point on the ball's surface facing the source: the centre plus the unit direction
        // toward from, times the ball's world radius, so the bolt stops at the edge rather than
        // the centre.
        return to.transform.position + (from.position - to.transform.position).normalized * to.GetWorldRadius();
    }

    private Vector3 GetFromPoint()
    {
        // A point 15 units along the source's local y axis, converted to world space.
        return from.TransformPoint(new Vector3(0, 15, 0));
    }

    private void RefreshFlash()
    {
        PutFlashNodeToPos(1, vectorCount - 1, GetFromPoint(), GetToPos());
        positions[0] = GetFromPoint();
        positions[vectorCount - 1] = GetToPos();
    }

    private void RefreshHitPoint()
    {
        hitPoint.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0F, 360F));
    }

    private void RefreshStartPoint()
    {
        startPoint.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0F, 360F));
    }

    private void PutFlashNodeToPos(int start, int end, Vector3 startPos, Vector3 endPos)
    {
        // Splits the span into end - start + 1 equal steps and places each interior point at its
        // step, plus a random XY offset of up to half a step. With 6 points, start 1 and end 5
        // give 5 steps, so points 1 to 4 sit near 1/5 to 4/5 of the way along.
        Vector3 segPos = (endPos - startPos) / (end - start + 1);
        int multi = 1;
        float width = segPos.magnitude / 2F;
        for (int i = start; i < end; i++)
        {
            Vector2 offset = Random.insideUnitCircle;
            positions[i] = startPos + multi * segPos + new Vector3(offset.x, offset.y, 0) * width;
            multi++;
        }
    }
}
