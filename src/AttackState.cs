/*
 * Chase state. Each cycle it re-finds the nearest rival's closest trail point and steers toward
 * that cell, and it ends the chase when no trail is in range or the target is reached.
 */
using UnityEngine;

//追击状态
public class AttackState : FSMState
{
    public AttackState(RobotPlayer robot)
    {
        stateID = StateID.Attack;
        this.robot = robot;
    }

    private bool attackFinish;
    public override void DoBeforeEntering()
    {
        if (OpenLog)
            Debug.Log(robot.Name + " Entering state  " + ID);
        attackFinish = false;
    }

    public override void DoBeforeLeaving()
    {
    }

    public override void Reason()
    {
        // Only Defense bots can break off a chase to go home.
        if (robot.PlayerType == PlayerType.Defense)
        {
            if (robot.IsDanger())
            {
                fsm.SetTransition(Transition.Danger);
                return;
            }
        }
        bool haveNearPlayer = robot.HaveNearPlayer();
        if (!haveNearPlayer)
        {
            attackFinish = true;
        }

        if (robot.IsReachTargetPos(robot.GetPos(), robot.WantKillPlayerPos))
        {
            attackFinish = true;
        }

        if (attackFinish)
        {
            fsm.SetTransition(Transition.AttackFinish);
            return;
        }
    }

    public override void Act()
    {
        // Relies on the target cell that HaveNearPlayer set during Reason.
        robot.MoveToCell(robot.WantKillPlayerCell.Row, robot.WantKillPlayerCell.Col);
    }

}
