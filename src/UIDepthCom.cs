/*
 * Sets draw order once at Start. For UI it ensures a Canvas that overrides sorting at the given
 * order, plus a GraphicRaycaster; otherwise it writes the order to every child Renderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDepthCom : MonoBehaviour
{
    public int order;
    public bool isUI = true;

    private void Start()
    {
        if (isUI)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = gameObject.AddComponent<Canvas>();
            }
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
            GraphicRaycaster rayCaster = UnityExtension.GetMissingComponent<GraphicRaycaster>(gameObject); //Canvas上的组件GraphicRaycaster来检测鼠标点击,如果不开会报错
        }
        else
        {
            // Only renderers present and active at Start are changed; ones added later keep their
            // own order.
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (Renderer ren in renderers)
            {
                ren.sortingOrder = order;
            }
        }
    }
}
