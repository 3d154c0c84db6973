/*
 * Stretches this UI root to the screen, relative to a design resolution, when it starts.
 */
using UnityEngine;

/// <summary>
/// 用于缩放UGUI,适配使用
/// </summary>
public class UGUICanvasScaleCom : MonoBehaviour {

    public int pixWidth;
    /// <summary>
    /// 设计尺寸
    /// </summary>
    public int pixHeight;
	void Start () {
        Resize();
    }

    /// <summary>
    /// 缩放
    /// </summary>
    private void Resize()
    {
        // The axes scale independently: a 1080x1920 screen on a 720x1280 design gives 1.5 on both.
        var widthScale= (float)Screen.width / (float)pixWidth;
        var heightScale = (float)Screen.height / (float)pixHeight;
        transform.localScale = new Vector3(widthScale, heightScale, 1);
    }
}
