/*
 * Sets a single heading toward robot.TargetPos on entry. It switches to attack when a rival trail
 * is in range, and raises ReachTargetPos when either coordinate is within 30 units of the target.
 */
using UnityEngine;

//前往目标位置的状态
public class GoTargetPosState : FSMState
{
    public GoTargetPosState(RobotPlayer robot)
    {
        stateID = StateID.GoTarget;
        this.robot = robot;
    }

    public override void DoBeforeEntering()
    {
        if (OpenLog)
            Debug.Log(robot.Name + " Entering state  " + ID);
        robot.SetTargetVelocity((robot.TargetPos - robot.GetPos()).normalized);
    }


    public override void Reason()
    {
        if (robot.HaveNearPlayer())
        {
            fsm.SetTransition(Transition.FindPlayer);
            return;
        }
        if (Mathf.Abs(robot.GetPos().x - robot.TargetPos.x) < 30 || Mathf.Abs(robot.GetPos().y - robot.TargetPos.y) < 30)
        {
            fsm.SetTransition(Transition.ReachTargetPos);
            return;
        }
    }

    public override void Act()
    {
    }
}
