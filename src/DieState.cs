/*
 * Waiting state after death. When AutoBirth is on, it counts logic-tick time, and once 5 seconds
 * have passed the next reasoning respawns the bot and returns to patrol.
 */
using UnityEngine;

//死亡状态
public class DieState : FSMState
{
    public DieState(RobotPlayer robot)
    {
        stateID = StateID.Die;
        this.robot = robot;
    }

    public override void DoBeforeEntering()
    {
        if (OpenLog)
            Debug.Log(robot.Name + "Entering state  " + ID);
        canRelive = false;
        dieTime = 0;
        // Without AutoBirth, canRelive stays false, so the bot stays here until AIControl.Birth
        // fires Relive.
        if (robot.AutoBirth)
        {
            Singleton<Battle>.Ins.OnLogicTick += DieTick;
        }
    }

    public override void DoBeforeLeaving()
    {
        if(OpenLog)
            Debug.Log("Leaving state  " + ID);
        if (robot.AutoBirth)
        {
            Singleton<Battle>.Ins.OnLogicTick -= DieTick;
        }
    }

    private IntRect HomeRect;
    private bool canRelive;
    private float dieTime;

    public override void Reason()
    {
        if (canRelive)
        {
            robot.Birth();
            fsm.SetTransition(Transition.Relive);
        }
    }

    public override void Act()
    {
    }

    private void DieTick(float time, bool isRebuid)
    {
        dieTime += time;
        if (dieTime >= 5)
        {
            canRelive = true;
        }
    }

}
