/// <summary>
/// Finite-state machine with one current state. Stopping the current state moves on to the state
/// queued by SetNextState, if any; a machine left without a state enters its default state at its
/// next Update.
/// </summary>
public class FSM
{
    private BaseState current;
    private BaseState next;
    private BaseState defaultState;

    /// <summary>
    /// Only stored: the owner may still be setting up, so the state is entered by Update.
    /// </summary>
    public void SetDefaultState(BaseState s)
    {
        defaultState = s;
    }

    public void SetNextState(BaseState s)
    {
        next = s;
    }

    /// <summary>
    /// The new state is current before its Enter runs, so Enter may change state again.
    /// </summary>
    public void ChangeState(BaseState s)
    {
        BaseState old = current;
        current = null;
        if (old != null)
            old.Exit();
        current = s;
        if (s != null)
            s.Enter();
    }

    public void StopCurrentState()
    {
        BaseState s = next;
        next = null;
        ChangeState(s);
    }

    public BaseState GetCurrentState()
    {
        return current;
    }

    public void Update()
    {
        if (current == null && defaultState != null)
            ChangeState(defaultState);
        if (current != null)
            current.Execute();
    }
}
