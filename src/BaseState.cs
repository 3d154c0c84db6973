/// <summary>
/// One state of an FSM: entered once when it becomes current, executed once per FSM.Update and
/// exited when it is replaced or stopped.
/// </summary>
public abstract class BaseState
{
    public abstract void Enter();
    public abstract void Execute();
    public abstract void Exit();
}
