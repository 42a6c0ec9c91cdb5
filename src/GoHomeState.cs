/*
 * Retreat state. On entry it picks a random owned cell near the closest owned cell and moves there
 * with a speed-up. It then waits for the bot to stand on its own cell, or to spot a rival trail
 * worth chasing.
 */
using UnityEngine;

//回家的状态
public class GoHomeState : FSMState
{
    private MapCell targetMapCell;
    private Vector2 targetMapCellPos;

    public GoHomeState(RobotPlayer robot)
    {
        stateID = StateID.GoHome;
        this.robot = robot;
    }

    public override void DoBeforeEntering()
    {
        if (OpenLog)
            Debug.Log(robot.Name + " Entering state  " + ID);

        var tempList = robot.GetAroundMapCells(robot.NearestHomeCell(true));
        int temp = Singleton<Battle>.Ins.Rand.Next(0, tempList.Count);
        MapCell tempCell = tempList[temp];

        targetMapCellPos = tempCell.Pos;
        robot.MoveToCell(tempCell.Row, tempCell.Col);
        robot.SpeedUp();
    }

    public override void Reason()
    {
        if (robot.HaveNearPlayer() && robot.PlayerType != PlayerType.NotAttack )
        {
            // Attacks only when the rival's trail is closer than that rival's own way home plus
            // ExtraAttackDis, which defaults to 200; a home distance of 150 gives a bound of 350.
            if (robot.ShortestPlayerDistance < (robot.ShortestGohomeDistance(false) + robot.ExtraAttackDis))
            {
                fsm.SetTransition(Transition.FindPlayer);
                return;
            }
        }
        if (robot.IsGetHome())
        {
            fsm.SetTransition(Transition.GetHome);
            return;
        }
    }

    public override void Act()
    {
    }
}
