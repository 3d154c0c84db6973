/*
 * Parallax-scrolls two background layers against a target's horizontal position. Start records
 * each layer's starting local position and uses 360 for halfScreenWidth when it is left at zero.
 * Update then feeds target.localPosition.x to SetCarPos every frame. SetCarPos turns x into a
 * fraction of the half-screen width and shifts each layer the opposite way by that fraction times
 * the layer's width beyond half the screen.
 */
using UnityEngine;

public class ChapterBGCom : MonoBehaviour {

    public float middleViewWidth;

    public float nearViewWidth;

    public Transform[] middleViews;

    public Transform[] nearViews;

    Vector3[] middlePos;
    Vector3[] nearPos;

    public float halfScreenWidth;

    public Transform target;

    Transform bg;

    // Use this for initialization
    void Start () {

        halfScreenWidth= halfScreenWidth == 0 ? 360 : halfScreenWidth;
        middlePos = new Vector3[middleViews.Length];
        nearPos = new Vector3[nearViews.Length];

        for (int i = 0; i < middleViews.Length; i++)
        {
            middlePos[i] = middleViews[i].localPosition;
        }
        for (int i = 0; i < nearViews.Length; i++)
        {
            nearPos[i] = nearViews[i].localPosition;
        }
    }	

    //xPos为左右两边的偏移值,正数为右侧边缘
    public void SetCarPos(float xPos)
    {
        float newPercent = xPos / halfScreenWidth;

        // Example: with halfScreenWidth 360, middleViewWidth 500 and xPos 180, the fraction is 0.5
        // and the middle layer shifts by -0.5 × 140 = -70.
        MoveTrans(middleViews,middlePos,-newPercent, middleViewWidth - halfScreenWidth);
        MoveTrans(nearViews, nearPos,-newPercent, nearViewWidth - halfScreenWidth);
    }

    void MoveTrans(Transform[] objs,Vector3[] oriPos,float moveRatio,float viewWidth)
    {
        float offset = moveRatio * viewWidth;
        for (int i = 0; i < objs.Length; i++)
        {
            // The offset is added to the recorded starting position rather than the current one,
            // so repeated calls never accumulate drift.
            objs[i].transform.localPosition = new Vector3(offset, 0, 0) + oriPos[i];
        }
    }

    public void Update()
    {
        if(target!=null)
            SetCarPos(target.localPosition.x);
    }
}
