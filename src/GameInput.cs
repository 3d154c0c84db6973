/*
 * Turns mouse or single-touch input into game events. While the button is held and movement is
 * allowed, the pointer is mapped into this object's RectTransform space and sent as OnTouch. A
 * press on a collider tagged SkillBtn, StopBtn or ContinueBtn blocks movement and swipe tracking
 * until release or OnCanMove. During a tracked press, averaged per-frame deltas raise OnSliceDown
 * for fast vertical motion, at most once per second of unscaled time, and OnSliceLeft whenever
 * horizontal motion dominates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class GameInput : MonoBehaviour
{
    /// <summary>
    /// A vertical swipe needs an average of at least 20 local units per frame.
    /// </summary>
    const float UPANDDOWN_SLICE_SPD = 20;
    const float SLICE_DOWN_CD = 1;
    const int SLICE_COUNT_VEC = 10;

    public Vector2 vecMouse;
    private List<Vector2> last5Spds = new List<Vector2>();
    private RectTransform rectTrans;
    private Vector2 averSpd;
    private Vector2 lastVec;
    private float lastSwipeDownEventTime;
    private bool isTouchedScreen;

    public bool canMoveCar = true;

    // Use this for initialization
    void Start ()
    {
        rectTrans = transform.GetComponent<RectTransform>();
        // Subscribed here and removed in OnDestroy, so a destroyed instance gets no further
        // callbacks.
        EvtDispatcher.AddListener(Events.OnCanMove, MoveCar);
    }

    void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnCanMove, MoveCar);
    }

    void MoveCar(params object[] args)
    {
        canMoveCar = true;
    }

    /// <summary>
    /// Records the frame-to-frame pointer delta. A zero lastVec marks a fresh press, so the first
    /// delta is zero. Trimming once the count reaches 10 leaves at most 9 deltas.
    /// </summary>
    void RefreshVecs ()
    {
        if (lastVec == Vector2.zero)
        {
            lastVec = vecMouse;
        }

        last5Spds.Add(vecMouse - lastVec);

        lastVec = vecMouse;

        if (last5Spds.Count >= SLICE_COUNT_VEC)
        {
            last5Spds.RemoveAt(0);
        }
    }
    /// <summary>
    /// This is only called right after RefreshVecs adds an entry, so the count is never zero here.
    /// </summary>
    Vector2 GetAverSpd ()
    {
        Vector2 Spd = Vector2.zero;
        for (int i=0; i<last5Spds.Count; i++)
        {
            Spd += last5Spds[i];
        }
        return Spd / last5Spds.Count;
    }
	void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            canMoveCar = true;
            // The swipe state is cleared on every release, over a button too.
            isTouchedScreen = false;
            last5Spds.Clear();
            lastVec = Vector2.zero;
            RaycastHit2D wsPos = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (wsPos.collider != null)
            {
                // Releasing over one of these buttons returns early.
                if (wsPos.collider.tag == "SkillBtn" || wsPos.collider.tag == "StopBtn" || wsPos.collider.tag == "ContinueBtn")
                {
                    return;
                }
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D wsPos = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (wsPos.collider != null)
            {
                if (wsPos.collider.tag == "SkillBtn" || wsPos.collider.tag == "StopBtn" || wsPos.collider.tag == "ContinueBtn")
                {
                    canMoveCar = false;
                    return;
                }
            }
            isTouchedScreen = true;
        }
        if (Input.GetMouseButton(0))
        {
            if(canMoveCar)
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTrans, Input.mousePosition, Mgr.uiMgr.GetUICam(), out vecMouse);
                EvtDispatcher.Trigger(Events.OnTouch, vecMouse);
            }
        }


        if (isTouchedScreen)
        {
            RefreshVecs();
            averSpd = GetAverSpd();
            //上下
            if (Time.unscaledTime - lastSwipeDownEventTime >= SLICE_DOWN_CD &&
                Mathf.Abs(averSpd.y) >= UPANDDOWN_SLICE_SPD && Mathf.Abs(averSpd.y) > Mathf.Abs(averSpd.x))
            {
                lastSwipeDownEventTime = Time.unscaledTime;
                EvtDispatcher.Trigger(Events.OnSliceDown);
            }
            // Either sign counts, and there is no threshold or cooldown; for example, an average
            // of (3, -25) raises only OnSliceDown.
            if (Mathf.Abs(averSpd.x) > Mathf.Abs(averSpd.y))
            {
                //左右
                EvtDispatcher.Trigger(Events.OnSliceLeft);
            }
        }
    }
}
