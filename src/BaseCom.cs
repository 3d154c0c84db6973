/*
 * A MonoBehaviour base that owns a state machine and forwards every state call to it; Awake
 * creates the machine and caches the first Image found in its children, and Update ticks the
 * machine each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseCom : MonoBehaviour
{
    public FSM fsm;
    public Image imgTex;

    public virtual void Awake()
    {
        fsm = new FSM();
        imgTex = GetComponentInChildren<Image>();
    }
    public virtual void Update()
    {
        if (fsm != null)
            fsm.Update();
    }

    public void StopCurrentState()
    {
        fsm.StopCurrentState();
    }

    public void SetDefaultState(BaseState s)
    {
        fsm.SetDefaultState(s);
    }

    public void SetNextState(BaseState s)
    {
        fsm.SetNextState(s);
    }

    public void ChangeState(BaseState s)
    {
        fsm.ChangeState(s);
    }
    public BaseState GetCurrentState()
    {
        return fsm.GetCurrentState();
    }
}
