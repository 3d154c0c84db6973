/*
 * Tutorial chapter that swaps in tutorial-specific wait and run states; everything else comes from
 * ChapterCom.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialChapterCom : ChapterCom
{

    public override void Wait()
    {
        ChangeState(new TutorialChapterWaitState(this));
    }

    public override void StartGame()
    {
        ChangeState(new TutorialChapterRunState(this));
    }
}
