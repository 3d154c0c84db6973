/*
 * Runs the first-play swipe tutorial as a timed chain. Three seconds after Init the start mask
 * fades in, and one second later play pauses and a left/right swipe prompt shows. A left slice
 * resumes play, and five seconds later the up/down prompt shows. A down slice fires the car's
 * skill, clears firstPlay in the save and, two seconds later, starts the ending. The isShowing
 * flags make each slice count only while its own prompt is up, and SetCar must be called before
 * the down step because GoOnGame(2) uses the stored car.
 */
using CFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanel : UIObject {
    public TutorialPanelCom m_panel;  //面板脚本组件

    private bool isShowingLeftAndRightSwipe = false;
    private bool isShowingUpAndDownSwipe = false;

    // 判断提示是否通过的标记
    private bool passTutorial1 = false;
    private bool passTutorial2 = false;

    private CarCom car;
    //创建时执行
    public override void Init() {
        base.Init();
        m_panel = m_go.GetComponent<TutorialPanelCom>();
        m_panel.beginMask.SetActive(true);
        SupportBehavior.inst.AddCbAfter(3, ShowStarCG);
    }

    public override void Close()
    {
        EvtDispatcher.RemoveListener(Events.OnSliceDown);
        EvtDispatcher.RemoveListener(Events.OnSliceLeft);
        base.Close();
    }

    public void PauseGame()
    {
        // Freezes car and bullet time as well as game time; RemuseGame sets both scales back to 1,
        // not to any earlier value.
        AppStatic.carTimeScale = 0;
        AppStatic.bulletTimeScale = 0;
        TimeUtils.PauseGame();
    }

    public void RemuseGame()
    {
        AppStatic.carTimeScale = 1;
        AppStatic.bulletTimeScale = 1;
        TimeUtils.ResumeGame();
    }

    public void SetCar(CarCom c)
    {
        car = c;
    }

    void OnSliceDown(object[] args)
    {
        if (isShowingUpAndDownSwipe)
            GoOnGame(2);
    }

    void StartTutorial()
    {
        m_panel.beginMask.SetActive(false);
        EvtDispatcher.AddListener(Events.OnSliceDown, OnSliceDown);
        EvtDispatcher.AddListener(Events.OnSliceLeft, OnSliceLeft);
        ShowLeftRightSwipe();
    }

    void EndTutorial()
    {
        RemuseGame();
        SceneStatic.ChangeGameScene(null);
    }

    void ShowStarCG()
    {
        m_panel.beginMask.SetActive(true);
        // The fade to transparent black runs for 2 seconds, but StartTutorial hides the mask after
        // 1.
        m_panel.beginMask.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 2);
        SupportBehavior.inst.AddCbAfter(1, StartTutorial);
    }
    void End()
    {
        // The ending shows the end mask and the car show, closes GameRootPanel after 1 second and
        // changes scene after 8, in EndTutorial.
        m_panel.endMask.SetActive(true);
        SupportBehavior.inst.AddCbAfter(1, () => {
            Mgr.uiMgr.Close<GameRootPanel>(false);
        },true);
        CarShow();
        SupportBehavior.inst.AddCbAfter(8, EndTutorial, true);
    }

    void CarShow()
    {
        m_panel.carShow.SetActive(true);
        m_panel.carShow.GetComponent<CarShowCom>().StartShowCar();
    }

    void OnSliceLeft(object[] args)
    {
        if (isShowingLeftAndRightSwipe)
            GoOnGame(1);
    }


    public void ShowLeftRightSwipe()
    {
        PauseGame();
        m_panel.leftAndRightSwipeGo.SetActive(true);
        m_panel.upAndDownSwipeGo.SetActive(false);
        m_panel.mask.SetActive(true);
        isShowingLeftAndRightSwipe = true;
    }

    public void ShowUpAndDownSwipe()
    {
        PauseGame();
        m_panel.leftAndRightSwipeGo.SetActive(false);
        m_panel.upAndDownSwipeGo.SetActive(true);
        m_panel.mask.SetActive(true);
        isShowingUpAndDownSwipe = true;
    }

    public void GoOnGame(int tutorialId)
    {
        m_panel.leftAndRightSwipeGo.SetActive(false);
        m_panel.upAndDownSwipeGo.SetActive(false);
        m_panel.mask.SetActive(false);
        RemuseGame();

        if (tutorialId == 1)
        {
            isShowingLeftAndRightSwipe = false;
            passTutorial1 = true;
            // Only the left listener is dropped here; the down listener stays until Close.
            EvtDispatcher.RemoveListener(Events.OnSliceLeft);
            SupportBehavior.inst.AddCbAfter(5, ShowUpAndDownSwipe);
        }
        else
        {
            isShowingUpAndDownSwipe = false;
            passTutorial2 = true;
            car.FireSkill();
            // firstPlay is saved as false only after the down swipe, so leaving earlier keeps it
            // true in the save.
            PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
            playerInfo.firstPlay = false;
            Mgr.saveMgr.Save<PlayerInfo>(playerInfo);
            SupportBehavior.inst.AddCbAfter(2f, End);
        }
    }
}
