/*
 * Flickers random option texts into a Text every rollGap seconds of unscaled time, then lands on
 * one. Select picks the final text and sets waitForNext. The next tick shows that text, calls
 * onSelectCb and sets stoped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JumpNumCom : MonoBehaviour
{

    public List<Percentage> percents = new List<Percentage>();
    public float rollGap = 0.05f;
    private float lastRollTime;
    public System.Action<string> onSelectCb;
    public Text numTxt;
    public bool stoped = false;
    private string selectedTxt = string.Empty;

    public bool waitForNext;

    // Use this for initialization
    void Start()
    {
        numTxt = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the flicker going while timeScale is 0.
        if (!stoped && Time.unscaledTime - lastRollTime > rollGap)
        {
            lastRollTime = Time.unscaledTime;
            if (!waitForNext)
                RollNewNum();
            else
                RollSelectedNum();
        }
    }

    void RollNewNum()
    {
        // Uniform pick that ignores the weights; percents must not be empty.
        int i = UnityEngine.Random.Range(0, percents.Count);
        numTxt.text = percents[i].txt;
    }

    void RollSelectedNum()
    {
        numTxt.text = selectedTxt;
        // There is no null check here, so Select must be given a callback.
        onSelectCb(selectedTxt);
        stoped = true;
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
    }

    public void Select(System.Action<string> cb, string txt = "")
    {
        waitForNext = true;
        this.onSelectCb = cb;
        if (string.IsNullOrEmpty(txt))
        {
            // Duplicate texts have their weights summed before being passed to
            // RandomUtils.GetRand.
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
            selectedTxt = (string)RandomUtils.GetRand(dic);
        }
        else
        {
            selectedTxt = txt;
        }

    }

    void Reset()
    {
        // Clears the stop flag and the selection so rolling resumes on the next tick.
        stoped = false;
        waitForNext = false;
        selectedTxt = string.Empty;
    }
}
