/*
 * Animates a robot's two-part arms with DOTween. WaveHand, which runs at Start, disables the lower
 * arms' colliders and scales them to 1. It then sets fixed starting angles and loops each segment
 * back and forth toward a target angle, giving a continuous wave. ChangeHandSize kills those
 * loops, rotates each segment once to wider angles, doubles the lower arms' scale over one second
 * and enables their colliders so they can register contacts. StartFlash pulses each segment's
 * Image alpha, and StopFlash stops the pulse and restores the colour to white.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RobotArmsCom : MonoBehaviour
{
    public Transform leftUpArm;
    public Transform leftLowArm;

    public Transform rightUpArm;
    public Transform rightLowArm;

    public GameObject leftEff;
    public GameObject rightEff;

    void Start()
    {
        WaveHand();
    }

    public void WaveHand()
    {
        leftLowArm.GetComponent<Collider2D>().enabled = false;
        rightLowArm.GetComponent<Collider2D>().enabled = false;

        leftLowArm.transform.DOScale(1, 1);
        rightLowArm.transform.DOScale(1, 1);

        // Starting angles for the wave. For example, the left upper arm then swings between 50 and
        // 20 degrees every second.
        leftUpArm.localRotation = Quaternion.Euler(0, 0, 50);
        rightUpArm.localRotation = Quaternion.Euler(0, 0, -50);
        leftLowArm.localRotation = Quaternion.Euler(0, 0, -90);
        rightLowArm.localRotation = Quaternion.Euler(0, 0, -90);

        SetTween(leftUpArm, new Vector3(0, 0, 20), 1);
        SetTween(rightUpArm, new Vector3(0, 0, -20), 1);
        SetTween(leftLowArm, new Vector3(0, 0, -30), 1);
        SetTween(rightLowArm, new Vector3(0, 0, -30), 1);
    }

    void SetTween(Transform t, Vector3 lr, float s, bool loop = true)
    {
        var tween = t.DOLocalRotate(lr, s);
        if (loop)
            tween.SetLoops(-1, LoopType.Yoyo);
        tween.SetEase(Ease.Linear);
    }

    public void StartFlash()
    {
        FlashEff(leftUpArm);
        FlashEff(leftLowArm);
        FlashEff(rightUpArm);
        FlashEff(rightLowArm);
    }

    public void StopFlash()
    {
        DisableFlashEff(leftUpArm);
        DisableFlashEff(leftLowArm);
        DisableFlashEff(rightUpArm);
        DisableFlashEff(rightLowArm);
    }

    void DisableFlashEff(Transform t)
    {
        // DOKill(false) stops the pulse without completing it, so the colour is set back to white
        // afterwards.
        t.GetComponent<Image>().DOKill(false);
        t.GetComponent<Image>().color = Color.white;
    }

    void FlashEff(Transform t)
    {
        // Alpha pulses between its current value and 0.1, with 0.2 seconds per half cycle, until
        // DisableFlashEff kills the tween.
        t.GetComponent<Image>().DOColor(new Color(1, 1, 1, 0.1f), 0.2f).SetLoops(-1, LoopType.Yoyo);
    }

    public void ChangeHandSize()
    {
        // The looping wave tweens must be killed first; otherwise they would keep fighting the
        // one-shot rotations below.
        leftUpArm.DOKill(false);
        leftLowArm.DOKill(false);
        rightUpArm.DOKill(false);
        rightLowArm.DOKill(false);

        SetTween(leftUpArm, new Vector3(0, 0, 30), 1, false);
        SetTween(rightUpArm, new Vector3(0, 0, -30), 1, false);
        SetTween(leftLowArm, new Vector3(0, 0, -70), 1, false);
        SetTween(rightLowArm, new Vector3(0, 0, -70), 1, false);

        leftLowArm.transform.DOScale(2, 1);
        rightLowArm.transform.DOScale(2, 1);

        leftLowArm.GetComponent<Collider2D>().enabled = true;
        rightLowArm.GetComponent<Collider2D>().enabled = true;
    }
}
