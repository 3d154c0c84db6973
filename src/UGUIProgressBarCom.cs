/*
 * Drives a horizontal progress bar by resizing the fg image's width. Start pins the image's left
 * edge and sets its width to zero. SetProgress records a target from 0 to 1, and Update eases the
 * width toward it each frame, snapping to the target once within 0.01 of it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUIProgressBarCom : MonoBehaviour
{

	public float smooth;
	public Image fg, bg;
	public float fgWidth;
	public float targetProgress;

	// Use this for initialization
	void Start()
	{
		InitBG();
		InitFG();
	}

	void InitBG()
	{
		// An fgWidth of zero from the inspector means the image's own width is used.
		if (fgWidth == 0f)
		{
			fgWidth = fg.rectTransform.rect.width;
		}
	}
		
	void InitFG()
	{
		Vector3 fgOriPos = fg.rectTransform.localPosition;
		// Moving the pivot to the left edge and the position to -fgWidth/2 keeps the left edge
		// where it was when the image was centred, so the width grows to the right.
		fg.rectTransform.pivot = new Vector2(0f, 0.5f);
		fg.rectTransform.localPosition = new Vector3((-fgWidth/2), fgOriPos.y, fgOriPos.z);
		Vector2 fgSize = fg.rectTransform.sizeDelta;
		fgSize.x = 0f;
        fg.rectTransform.sizeDelta = fgSize;
    }

    public void SetProgress(float v)
    {
        targetProgress = v;
        // With smooth 0 the width is set at once, because Lerp with t 0 in Update would never move
        // it.
        if (smooth == 0f)
        {
            Vector2 fgSize = fg.rectTransform.sizeDelta;
            fg.rectTransform.sizeDelta = new Vector2(fgWidth * v, fgSize.y);
        }
    }

	// Update is called once per frame
	void Update()
	{
		float progress = fg.rectTransform.rect.width / fgWidth;
		if (progress != targetProgress)
		{
			var fgSize = fg.rectTransform.sizeDelta;
			if (Mathf.Abs(progress - targetProgress) < 0.01f)
			{
				fgSize.x = fgWidth * targetProgress;
			}
			else
			{
				// smooth is the fraction of the remaining gap closed each frame: with fgWidth 200,
				// width 0, target 0.5 and smooth 0.1, the next width is 10.
				fgSize.x = Mathf.Lerp(fgSize.x, fgWidth * targetProgress , smooth);
			}
			fg.rectTransform.sizeDelta = fgSize;
		}	
	}
}
