/*
 * Snaps a horizontal ScrollRect of car slots so that one slot sits at a middle marker. When a drag
 * ends, OnEndDrag picks the slot closest to carMiddlePos and turns its index into a target
 * normalized position. SetDefaultCar sets that target directly from an id. Update then eases the
 * scroll toward the target each frame. Once it is within 0.1 it snaps, shows only the chosen
 * slot's image and invokes EndDragAc. InitCarPos or the inspector must supply carPos and
 * carMiddlePos before either path runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class CarBarCom : MonoBehaviour,IEndDragHandler {

    public List<GameObject> carPos;

    public Transform carMiddlePos;

    int currentCarId;

    float normalizedPercent;

    public int GetCurrentCarId { get { return currentCarId; } }

    ScrollRect scrollRect;

    bool canMove;

    /// <summary>
    /// Invoked once each time the scroll settles, after the chosen slot's image is shown.
    /// </summary>
    public Action EndDragAc;
    // Use this for initialization
    void Start () {

        scrollRect = gameObject.GetComponent<ScrollRect>();          
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        currentCarId = 0;

        // Candidates run from 0 to Count-2, which matches the Count-2 divisor used below. Ties
        // keep the earlier index, because the comparison is strict.
        for (int i = 0; i < carPos.Count - 1; i++)
        {
            if(Mathf.Abs(carPos[i].transform.position.x - carMiddlePos.position.x)< Mathf.Abs(carPos[currentCarId].transform.position.x - carMiddlePos.position.x))
            {
                currentCarId = i;
            }
        }
        canMove = true;
        // Example: with 5 entries in carPos and slot 3 nearest, the target is 3 / 3 = 1, the right
        // end of the scroll.
        normalizedPercent = currentCarId * 1f / (carPos.Count - 2);
    }

    public void SetDefaultCar(int id)
    {
        currentCarId = id;
        canMove = true;
        normalizedPercent = currentCarId * 1f / (carPos.Count - 2);
    }

    public void InitCarPos(List<GameObject> list, Transform carMiddlePos)
    {
        carPos = list;
        this.carMiddlePos = carMiddlePos;     
    }

    /// <summary>
    /// Disables the Image found in each slot's children, then re-enables it only for currentCarId,
    /// so exactly one slot is highlighted.
    /// </summary>
    void SetBottomPic()
    {
        for (int i = 0; i < carPos.Count; i++)
        {
            var img = carPos[i].GetComponentInChildren<Image>();
            img.enabled = false;
            if(i == currentCarId)
            {
                img.enabled = true;
            }
        }        
    }


    private void Update()
    {
        if (canMove)
        {
           // The scroll moves 20% of the remaining gap per frame, so the speed depends on frame
           // rate. Going from 0 to 1, the gap shrinks by 0.8 each frame and falls to 0.1 or less
           // after about 11 frames.
           var nc= Mathf.Lerp(scrollRect.horizontalNormalizedPosition, normalizedPercent,0.2f);
            scrollRect.horizontalNormalizedPosition = nc;
            if(Mathf.Abs(scrollRect.horizontalNormalizedPosition-normalizedPercent)<=0.1f)
            {
                scrollRect.horizontalNormalizedPosition = normalizedPercent;

                canMove = false;
                SetBottomPic();
                if(EndDragAc!=null)
                    EndDragAc();
            }
        }

    }
}
