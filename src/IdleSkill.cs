/*
 * Empty state for a car with no active skill; Enter, Execute and Exit do nothing.
 */
using UnityEngine;

public class IdleSkill : BaseState
{
    public IdleSkill()
    {

    }

    public override void Enter()
    {
    }

    public override void Execute()
    {

    }

    public override void Exit()
    {

    }
}
