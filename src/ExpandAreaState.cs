/*
 * Widening state, entered on reaching home. It sets one heading on entry, and each cycle it
 * switches to attack or go home when needed, or to patrol once the bot leaves its own area.
 */
using UnityEngine;

//扩张领地的状态
public class ExpandAreaState : FSMState
{
    private MapCell expandAreaCell;
    private Vector2 expandAreaPos;

    public ExpandAreaState(RobotPlayer robot)
    {
        stateID = StateID.ExpandArea;
        this.robot = robot;
    }

    public override void DoBeforeEntering()
    {
        if (OpenLog)
            Debug.Log(robot.Name + " Entering state  " + ID);

        float temp = Singleton<Battle>.Ins.Rand.Next(0, 360);

        // Near the border the bot heads toward the fixed point (1380, 1380); otherwise it takes
        // the random angle drawn above.
        if (robot.IsNearBorder())
        {
            robot.SetTargetVelocity(new Vector2(1380, 1380) - robot.GetPos());
        }
        else
        {
            robot.SetTargetVelocity(temp);
        }
    }

    public override void Reason()
    {
        if (robot.HaveNearPlayer() && robot.PlayerType != PlayerType.NotAttack)
        {
            if (robot.ShortestPlayerDistance < (robot.ShortestGohomeDistance(false) + robot.ExtraAttackDis))
            {
                fsm.SetTransition(Transition.FindPlayer);
                return;
            }
        }

        // Danger is checked only after the attack test, so a close enough trail wins over retreat.
        if (robot.IsDanger())
        {
            fsm.SetTransition(Transition.Danger);
            return;
        }

        if (!robot.IsInHome())
        {
            fsm.SetTransition(Transition.OutHome);
        }
    }

    public override void Act()
    {
    }
}
