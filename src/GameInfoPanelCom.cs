/*
 * Inspector-set references that GameInfoPanel reads: the progress bar, the skill button and its
 * fill image, the pause controls, the level labels and the pool of coin labels.
 */
using XLua;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

    [LuaCallCSharp]
public class GameInfoPanelCom : MonoBehaviour
{
    public UGUIProgressBarCom progressBar;
    public Image bg;
    public Button btn;

    public Button stopBtn;
    public Button continueBtn;
    public Transform stopArea;

    public Text currentLvlTxt;
    public Text nextLvlTxt;

    public List<Text> coinTxts = new List<Text>();
}
