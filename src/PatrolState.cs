/*
 * Roaming state after birth. For each second of logic-tick time it turns the heading by 90
 * degrees, in a direction picked at random on entry. Each cycle it checks, in order, for a lost
 * cell, a rival trail worth chasing, danger, being back home, and growth of owned area.
 */
using UnityEngine;

//玩家出生状态之后，开始四处走动
public class PatrolState : FSMState
{
    public PatrolState(RobotPlayer robot)
    {
        stateID = StateID.Patrol;
        this.robot = robot;
    }

    float lastChangeAngleTime = 0;
    float moveSpaceTime = 1;
    float tempAngle;
    bool canChangeAngle = true;
    bool clockwise;
    int oldHomeCellNum;

    public override void DoBeforeEntering()
    {
        if (OpenLog)
            Debug.Log(robot.Name + " Entering state  " + ID);
        lastChangeAngleTime = 0;
        // Starts from the current target angle and remembers the owned-cell count so growth can be
        // detected; DoBeforeLeaving removes the tick handler added here.
        tempAngle = robot.mTargetAngle;
        int temp = Singleton<Battle>.Ins.Rand.Next(2);
        clockwise = temp == 1 ? true : false;
        oldHomeCellNum = robot.HomeCellNum;
        Singleton<Battle>.Ins.OnLogicTick += OnMoveSpaceTime;
    }

    public override void DoBeforeLeaving()
    {
        Singleton<Battle>.Ins.OnLogicTick -= OnMoveSpaceTime;
    }


    public override void Reason()
    {
        MapCell mCell = robot.mCell;
        // A missing current cell is treated as death.
        if (mCell == null)
        {
            fsm.SetTransition(Transition.Die);
            return;
        }

        if (robot.HaveNearPlayer() && robot.PlayerType != PlayerType.NotAttack)
        {
            if (robot.ShortestPlayerDistance < (robot.ShortestGohomeDistance(false) + robot.ExtraAttackDis))
            {
                fsm.SetTransition(Transition.FindPlayer);
                return;
            }
        }

        if (robot.IsDanger())
        {
            fsm.SetTransition(Transition.Danger);
            return;
        }

        if (robot.IsGetHome())
        {
            fsm.SetTransition(Transition.GetHome);
            return;
        }

        if (quandiSuccess())
        {
            fsm.SetTransition(Transition.QuanDiSuccess);
            return;
        }
    }


    public override void Act()
    {
        if (canChangeAngle)
        {
            canChangeAngle = false;
        }
    }

    //画线圈成功
    private bool quandiSuccess()
    {
        // The baseline rises on each success, so every enlargement is reported once; going from 40
        // to 52 cells fires once and later compares against 52.
        if (robot.HomeCellNum > oldHomeCellNum)
        {
            oldHomeCellNum = robot.HomeCellNum;
            return true;
        }
        return false;
    }


    private void OnMoveSpaceTime(float time, bool isrebuid)
    {
        lastChangeAngleTime += time;
        if (lastChangeAngleTime > moveSpaceTime)
        {
            lastChangeAngleTime = 0;
            canChangeAngle = true;

            float temp = 0;
            if (clockwise)
            {
                // With clockwise chosen, 30 becomes 120, then 210, 300 and 390; the angle keeps
                // growing and is never wrapped.
                temp = tempAngle + 90;
            }
            else
            {
                temp = tempAngle - 90;
            }
            tempAngle = temp;
            robot.SetTargetVelocity(temp);

        }
    }

}
