/*
 * Standard chapter whose StartGame switches to NormalChapterRunState; waiting, pausing and ending
 * come unchanged from ChapterCom.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalChapterCom : ChapterCom {

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void StartGame()
    {
        ChangeState(new NormalChapterRunState(this));
    }
}
