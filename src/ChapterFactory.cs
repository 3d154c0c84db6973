/*
 * Builds a chapter object by Id. It looks up the chapter data and creates an empty GameObject
 * named after the chapter type. It then attaches the Normal or Tutorial chapter component, holding
 * the Chapter wrapper as its data.
 */
using UnityEngine;

public class ChapterFactory
{
    public ChapterFactory()
    {
    }

    public GameObject GetChapterById(int id)
    {
        ChapterData data = id.GetChapterDataById();
        Chapter chapter = new Chapter(data);

        GameObject g = new GameObject(chapter.GetChapterType().ToString());
        ChapterCom cCom = null;
        switch (chapter.GetChapterType())
        {
            case eChapterType.Normal:
                cCom = g.GetMissingComponent<NormalChapterCom>();
                break;
            case eChapterType.Tutorial:
                cCom = g.GetMissingComponent<TutorialChapterCom>();
                break;
        }
        cCom.data = chapter;

        return g;
    }
}
