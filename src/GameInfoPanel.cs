/*
 * In-game HUD that wires its buttons in Init and starts in the running state. The stop and
 * continue buttons pause or resume time, set both AppStatic scales to 0 or 1, swap which button is
 * visible and raise a move event. It also gates the skill button on a cooldown fill, shows the
 * current and next level, and pops floating coin labels taken from a fixed list. Close kills the
 * last coin move tween, resumes time and restores both scales to 1.
 */
using System;
using CFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LitJson;


public class GameInfoPanel : UIObject
{
    public GameInfoPanelCom m_panel;
    /// <summary>
    /// Run by the skill button, only when it has been set.
    /// </summary>
    public System.Action onClickSkillCb;

    /// <summary>
    /// Holds only the move tween of the most recently shown coin label; Close kills it.
    /// </summary>
    Tweener moveTween;

    public GameInfoPanel(){}
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<GameInfoPanelCom>();
        m_panel.btn.onClick.AddListener(OnClickBtn);

        m_panel.stopBtn.onClick.AddListener(OnClickStopBtn);
        m_panel.continueBtn.onClick.AddListener(OnClickContinueBtn);

        // The panel opens in the running state: stop button shown, continue button and stop area
        // hidden.
        ContinueGame();
    }

    private void OnClickStopBtn()
    {
        TimeUtils.PauseGame();
        // Both scales are zeroed together with the pause; OnClickContinueBtn sets them back to 1.
        AppStatic.carTimeScale = 0;
        AppStatic.skillTimeScale = 0;
        StopGame();
        EvtDispatcher.Trigger(Events.OnStopMove);
    }
    private void OnClickContinueBtn()
    {
        TimeUtils.ResumeGame();
        AppStatic.carTimeScale = 1;
        AppStatic.skillTimeScale = 1;
        ContinueGame();
        EvtDispatcher.Trigger(Events.OnCanMove);
    }

    private void StopGame()
    {
        m_panel.stopBtn.gameObject.SetActive(false);
        m_panel.continueBtn.gameObject.SetActive(true);
        m_panel.stopArea.gameObject.SetActive(true);
    }

    private void ContinueGame()
    {
        m_panel.stopBtn.gameObject.SetActive(true);
        m_panel.continueBtn.gameObject.SetActive(false);
        m_panel.stopArea.gameObject.SetActive(false);
    }

    void OnClickBtn(){
        if(onClickSkillCb != null){
            onClickSkillCb();
        }
    }

    public void SetCurrentLvl(int l){
        m_panel.currentLvlTxt.text = l.ToString();
        m_panel.nextLvlTxt.text = (l + 1).ToString();
    }
    public void RefreshSkillCD(float v){
        // The value is clamped to 0..1, and the button is usable only at exactly 1: 1.4 becomes 1
        // and enables it, while 0.6 disables it and fills the image to 0.6.
        v = Mathf.Clamp(v, 0, 1);
        if(v != 1){
            m_panel.btn.interactable = false;
        }else{
            m_panel.btn.interactable = true;
        }
        m_panel.bg.fillAmount = v;
    }

    //奖励金币
    public void ShowCoinRevice(int gold, Vector3 pos)
    {
        // Whole-number format, so 25 shows as "$25".
        GetCoinTxtFromPool(pos, "$"+ gold.ToString("0"));
    }
    //掉落硬币
    public void ShowMoneyRevice(float money, Vector3 pos)
    {
        // One-decimal format, so 3.456 shows as "$3.5".
        GetCoinTxtFromPool(pos, "$"+ money.ToString("0.0"));
    }
    /// <summary>
    /// Uses the first inactive label in coinTxts; if every label is active, nothing is shown for
    /// this reward.
    /// </summary>
    private void GetCoinTxtFromPool(Vector3 pos, string txt){
        for(int i = 0;  i < m_panel.coinTxts.Count; i++)
        {
            Text coinTxt = m_panel.coinTxts[i];
            if(coinTxt.gameObject.activeInHierarchy == false)
            {
                coinTxt.gameObject.SetActive(true);
                coinTxt.color = new Color(1, 0.32f, 0, 1);
                // Clears tweens left on a reused label before new ones start on it.
                coinTxt.DOKill();
                coinTxt.transform.DOKill();
                coinTxt.text = txt;
                coinTxt.transform.localPosition = pos;

                // The label drifts up 30 to 50 and sideways by up to 10 over 0.8 s, so from (0,0)
                // it ends somewhere in x −10..10, y 30..50.
                float x = UnityEngine.Random.Range(-10f, 10f);
                float y = UnityEngine.Random.Range(30f, 50f);
                // A loop count of -1 makes the color pulse back and forth without end.
                coinTxt.DOColor(new Color(1, 1, 0.28f), 0.3f).SetLoops(-1, LoopType.Yoyo).Play();
                moveTween = coinTxt.transform.DOLocalMove(new Vector3(pos.x + x, pos.y + y, pos.z), 0.8f);
                // Given the same 0.8 s as the move tween.
                coinTxt.gameObject.GetMissingComponent<AutoUnActiveCom>().destroySec = 0.8f;
                break;
            }
        }
    }

    public void RefreshProgress(){
        m_panel.progressBar.SetProgress(ChapterCom.chapterProgress);
    }

    public override void Close()
    {
        moveTween.Kill();
        TimeUtils.ResumeGame();
        AppStatic.carTimeScale = 1;
        AppStatic.skillTimeScale = 1;
        m_panel.btn.onClick.RemoveListener(OnClickBtn);
        base.Close();
    }
}
