/*
 * Finds the rating panel's widgets by child path when the component wakes. StarList holds the
 * Buttons under Bg/StarList in hierarchy order, and EvaluationPanel treats the first five as stars
 * one to five.
 */
using UnityEngine;
using UnityEngine.UI;

public class EvaluationPanelCom : MonoBehaviour
{
    public Image BgImg;
    public Button CloseBtn;
    public Text TitleTxt;
    public Text BtnTextTxt;

    public Button[] StarList;
    void Awake()
    {
        StarList = transform.Find("Bg/StarList").GetComponentsInChildren<Button>();

        BgImg = transform.Find("Bg").GetComponent<Image>();
        CloseBtn = transform.Find("Bg/CloseBtn").GetComponent<Button>();
        TitleTxt = transform.Find("Bg/Title").GetComponent<Text>();
        BtnTextTxt = transform.Find("Bg/CloseBtn/BtnText").GetComponent<Text>();
    }
}
