/// <summary>
/// Members take implicit ordinals, so inserting one shifts every later value.
/// </summary>
public enum Events
{
    //base
    RecordEvent, //记录事件
    OnSceneInit,
    OnPause,
    OnResume,
    OnExit,
    //move
    OnTouch,  // 滑动卷轴
    OnSliceDown,  // 切下卷轴
    OnSliceLeft,  // 切左卷轴
    OnCarHit,   // 撞到汽车
    OnGameOver,   // 游戏结束
    OnBallDead, // 球死亡
    OnCanMove,    // 在移动中
    OnStopMove,   // 停止移动
    OnGoldChange, // 金币变化
    OnChapterChange, // 章节变化
}

public enum AppMode
{
    Developing,
    QA,
    Release
}
