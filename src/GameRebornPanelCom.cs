/*
 * Finds the title, video button and countdown label in Awake by fixed child paths under VideoBtn.
 * Renaming or moving those children makes the lookup throw.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRebornPanelCom : MonoBehaviour
{
    public Text TitleLbTxt;
    public Button VideoBtn;
    public Text VideoRebornLbTxt;
    private void Awake()
    {
		this.TitleLbTxt = this.transform.Find("VideoBtn/TitleLb").GetComponent<Text>();
		this.VideoBtn = this.transform.Find("VideoBtn").GetComponent<Button>();
		this.VideoRebornLbTxt = this.transform.Find("VideoBtn/VideoRebornLb").GetComponent<Text>();
    }  
}
