/*
 * Plays DOTween showcase animations for a set of car transforms. StartShowCar activates the normal
 * car and plays its tween, then uses SupportBehavior.AddCbAfter to start the trump car's tween
 * three seconds later. Each show method fetches the DOTweenAnimation from its car into the shared
 * tween field and calls DOPlay. Only the normal and trump variants activate their object first.
 */
using DG.Tweening;
using UnityEngine;

public class CarShowCom : MonoBehaviour
{

    public Transform normalCar;
    public Transform flashCar;
    public Transform windCar;
    public Transform trumpCar;
    public Transform ufoCar;
    public Transform robotCar;
    public Transform timeCar;
    public Transform catCar;
    public Transform invisibleCar;

    /// <summary>
    /// Holds only the animation most recently started, because every show method overwrites it.
    /// </summary>
    DOTweenAnimation tween;

    // Use this for initialization
    void Start()
    {

    }

    public void StartShowCar()
    {
        NormalCarShow();
        SupportBehavior.inst.AddCbAfter(3, TrumpCarShow, false);
    }

    void NormalCarShow()
    {
        // The car is activated before its tween is fetched and played, so the animation runs on a
        // visible object.
        normalCar.gameObject.SetActive(true);
        tween = normalCar.GetComponent<DOTweenAnimation>();
        tween.DOPlay();
    }

    void FlashCarShow()
    {
        tween = flashCar.GetComponent<DOTweenAnimation>();
        tween.DOPlay();
    }

    void WindCarShow()
    {
        tween = windCar.GetComponent<DOTweenAnimation>();
        tween.DOPlay();
    }

    void TrumpCarShow()
    {
        trumpCar.gameObject.SetActive(true);
        tween = trumpCar.GetComponent<DOTweenAnimation>();
        tween.DOPlay();
    }

    void UFOCarShow()
    {
        tween = ufoCar.GetComponent<DOTweenAnimation>();
        tween.DOPlay();
    }

    void RobotCarShow()
    {
        tween = robotCar.GetComponent<DOTweenAnimation>();
        tween.DOPlay();
    }

    void TimeCarShow()
    {
        tween = timeCar.GetComponent<DOTweenAnimation>();
        tween.DOPlay();
    }

    void CatCarShow()
    {
        tween = catCar.GetComponent<DOTweenAnimation>();
        tween.DOPlay();
    }

    void InvisibleCarShow()
    {
        tween = invisibleCar.GetComponent<DOTweenAnimation>();
        tween.DOPlay();
    }
}
