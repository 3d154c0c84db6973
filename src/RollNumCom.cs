/*
 * Drives a slot-machine-style roller of two stacked text items that scroll upward, wrap, and
 * decelerate onto a chosen text. SetRandOptions loads the options and starts acceleration. Once
 * the roller is at full speed, Select fixes the result; the next wrap begins deceleration, and the
 * callback fires when speed reaches 0. States run Wait, Start, WaitToStop, ReadyToStop,
 * StartToStop, Stop, and speed changes once per wrapped item, tracked by currentId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RollNumCom : MonoBehaviour
{

    #region fields
    public const float MAX_ROLL_SPEED = 200;
    public const float NUM_HEIGHT = 50;
    public float num_height;
    public const int STOP_ID = 3;
    public float countedDecelerate;//每跳换一次速度,换的数量
    public System.Action<string> onSelectCb;//选中回调


    /// <summary>
    /// ||                              ||
    /// ||                              || (currentId+5) 
    /// ||                              ||
    /// ||   TEXT 6                     || 5
    /// ||   TEXT 5                     || 4
    /// ================================ = y(NUM_HEIGHT*4)
    ///|=||   TEXT 4                     || 3 <--------------------停掉的位置
    /// ||                              ||
    /// ||   TEXT 3                     || 2
    ///-||   TEXT 2                     || 1
    /// ||                              ||
    /// ================================ = y(NUM_HEIGHT)
    /// ||                              ||
    /// ||   TEXT 1                     || 0 (currentId-1)  
    /// ||                              ||
    /// ================================ 
    /// ||                              ||
    /// ||                              ||
    /// 
    /// </summary>
    public float currentSpeed;
    public float currentLength;//运动路程

    public int selectedId;
    public int currentId;//当前经过的节点
    public List<GameObject> textObjs = new List<GameObject>();
    public List<Percentage> percents = new List<Percentage>();
    public string selectedTxt = string.Empty;//选中的字符
    private int lastChangeSpeedId = -1;
    #endregion


    #region mono

    void Awake()
    {
        currentState = eRollNumState.Wait;
        // CeilToInt(200 / 3) is 67, so speed goes 0, 67, 134, 200 while accelerating and 200, 133,
        // 66, 0 while stopping.
        this.countedDecelerate = Mathf.CeilToInt((float)MAX_ROLL_SPEED / (float)3);
        // prefab must be assigned before Awake; the item spacing comes from its height.
        num_height = prefab.GetComponent<RectTransform>().rect.size.y;
    }
    public void InitObjs()
    {
        // Items start at -num_height and 0, one item apart; each call adds two more.
        for (int i = 0; i < 2; i++)
        {
            var obj = GameObject.Instantiate(prefab);
            obj.SetActive(true);
            textObjs.Add(obj);
            ResetObj(obj, GetRandTxt(), -num_height + i * num_height);

        }
    }
    public void SetRandOptions(Dictionary<string, float> dic)
    {
        percents.Clear();
        foreach (var item in dic)
        {
            Percentage p = new Percentage();
            p.txt = item.Key;
            p.percent = item.Value;
            percents.Add(p);
        }
        this.currentState = eRollNumState.Start;
        InitObjs();
    }
    public void Select(System.Action<string> cb, string txt = "")
    {
        // Ignored outside WaitToStop, so a call made before full speed has no effect and cb never
        // fires.
        if (this.currentState == eRollNumState.WaitToStop)
        {
            if (string.IsNullOrEmpty(txt))
            {
                this.selectedTxt = GetRandStr();
            }
            else
            {
                this.selectedTxt = txt;
            }
            this.currentState = eRollNumState.ReadyToStop;
            this.onSelectCb = cb;
        }
    }
    string GetRandStr()
    {
        // Duplicate texts have their weights summed before being passed to RandomUtils.GetRand.
        Dictionary<System.Object, float> dic = new Dictionary<System.Object, float>();
        for (int i = 0; i < percents.Count; i++)
        {

            if (dic.ContainsKey(percents[i].txt))
            {
                dic[percents[i].txt] += percents[i].percent;

            }
            else
                dic.Add(percents[i].txt, percents[i].percent);
        }
        return (string)RandomUtils.GetRand(dic);
    }

    void Start()
    {

    }

    void Update()
    {
        MoveTxt();
    }
    #endregion

    #region func
    public GameObject prefab;//数字预制体
    public eRollNumState currentState;//current state 

    string GetRandTxt()
    {
        // Uniform pick that ignores the weights; percents must not be empty.
        return percents[UnityEngine.Random.Range(0, percents.Count)].txt;
    }

    void MoveTxt()
    {
        currentLength += currentSpeed * Time.unscaledDeltaTime;
        for (int i = textObjs.Count - 1; i > -1; i--)
        {
            // Falls back to unscaled time while the game is paused, so rolling continues.
            float delt = Time.deltaTime == 0 ? Time.unscaledDeltaTime : Time.deltaTime;
            textObjs[i].transform.localPosition += new Vector3(0, currentSpeed, 0) * delt;
            var tmp = textObjs[i].transform.localPosition;
            // Positions above 1.5 heights are folded down two heights without counting an item;
            // with a height of 50, y 80 becomes -20.
            while (tmp.y > 1.5f * num_height)
            {
                tmp.y -= num_height * 2;
            }
            textObjs[i].transform.localPosition = tmp;
            // An item crossing one height counts as one passed item and is sent two heights down,
            // behind the other item; for example, 60 becomes -40.
            if (textObjs[i].transform.localPosition.y > num_height)
            {
                currentId++;
                //reset back 
                var prevPos = textObjs[i].transform.localPosition.y;
                if (this.currentState == eRollNumState.ReadyToStop)
                {
                    // Counted from the crossing that sees the selection: the next crossing gives
                    // its item selectedTxt at the bottom, and the one after that brings speed to 0
                    // with that text near y 0.
                    selectedId = currentId + STOP_ID;
                    this.currentState = eRollNumState.StartToStop;
                }
                if (currentId == selectedId - 2 && this.currentState == eRollNumState.StartToStop)
                {
                    ResetObj(textObjs[i], selectedTxt, prevPos - (num_height * 2));
                }
                else if (currentState == eRollNumState.Stop)
                {
                    // In Stop, a crossing item gets the selected text at 0 or at -2 heights,
                    // depending on its index.
                    ResetObj(textObjs[i], selectedTxt, -num_height * i * 2);
                }
                else
                {
                    ResetObj(textObjs[i], GetRandTxt(), prevPos - (num_height * 2));
                }
            }
        }
        RefreshSpeed();
    }

    /// <summary>
    /// 改变速度
    /// </summary>
    void RefreshSpeed()
    {
        // One speed step per change of currentId, not per frame; the first call steps at once
        // because lastChangeSpeedId starts at -1.
        if (currentId != lastChangeSpeedId)
        {
            switch (this.currentState)
            {
                case eRollNumState.Start:
                    {
                        lastChangeSpeedId = currentId;
                        this.currentSpeed = Mathf.Clamp(this.currentSpeed + countedDecelerate, 0, MAX_ROLL_SPEED);
                        if (this.currentSpeed == MAX_ROLL_SPEED)
                        {
                            this.currentState = eRollNumState.WaitToStop;
                        }
                    }
                    break;
                case eRollNumState.StartToStop:
                    {

                        lastChangeSpeedId = currentId;
                        // Clamped at 0, so the third step down from 200 lands on 0 and triggers
                        // Stop.
                        this.currentSpeed = Mathf.Clamp(this.currentSpeed - countedDecelerate, 0, MAX_ROLL_SPEED);
                        if (this.currentSpeed == 0)
                        {
                            this.currentState = eRollNumState.Stop;
                            if (onSelectCb != null)
                                onSelectCb(selectedTxt);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
    void ResetObj(GameObject obj, string txt, float ypos)
    {
        // Each item needs a child named TextNum that holds a Text.
        var text = obj.transform.Find("TextNum").GetComponent<Text>();
        text.text = txt;
        // Items are reparented next to the prefab, so their positions are in the space of the
        // prefab's parent.
        obj.transform.SetParent(prefab.transform.parent);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = new Vector3(0, ypos, 0);
    }
    #endregion

}

#region 
/// <summary>
/// Serializable option holding a display text and its weight for the weighted pick.
/// </summary>
[System.Serializable]
public class Percentage
{
    public string txt;
    public float percent;
}
#endregion
