using System.Linq;
using System.Reflection;
using gs.rank.msg;
using UnityEngine;
using Xunit;

public class RobotMatchTests
{
    const string Joystick = "drag Canvas/BattlePanel/m_main/m_littleYaoganParent ";

    static StateID State(RobotPlayer robot)
    {
        var fsm = (FSMSystem)typeof(AIControl).GetField("fsm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(robot.aiControl);
        return fsm.CurrentState.ID;
    }

    [Fact]
    public void TrainButtonPlaysRobotMatchUntilSelfDies()
    {
        TestGame.EnterLobby();
        PlayerPrefsData.NeedOpenGamePlayDes = true;
        TestGame.Do("click Canvas/MainPanel/btn_train");
        Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<GameDesPanel>(), 5));
        TestGame.Do("click Canvas/GameDesPanel/btn_next");
        Assert.True(PlayerLoop.Find("Canvas/GameDesPanel/btn_pre", true).activeSelf);
        Assert.False(PlayerLoop.Find("Canvas/GameDesPanel/btn_next", true).activeSelf);
        TestGame.Do("click Canvas/GameDesPanel/btn_ok");
        Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<BattlePanel>(), 5));

        // LevelCfg 1 asks for 2 robots of type 3 and 1 of type 2; the self player circles inside its home
        // while the robots' state machines take them out to capture land.
        Battle battle = Singleton<Battle>.Ins;
        Assert.True(TestGame.Until(() => battle.AlivePlayerList.OfType<RobotPlayer>().Count() == 3, 5));
        bool leftPatrol = false, captured = false;
        string[] turns = { "50 0", "0 50", "-50 0", "0 -50" };
        for (int f = 0; f < 30 * 30 && !(leftPatrol && captured); f++)
        {
            if (f % 3 == 0) { TestGame.Do(Joystick + turns[f / 3 % 4]); TestGame.Do(Joystick + "0 0"); }
            TestGame.Frame();
            foreach (RobotPlayer robot in battle.AlivePlayerList.OfType<RobotPlayer>())
            {
                leftPatrol |= State(robot) != StateID.Patrol;
                captured |= robot.HomeCellNum > 9;
            }
        }
        Assert.True(leftPatrol && captured);
        Assert.False(battle.SelfPlayer.Dead);

        // straight out of the map: self dies, the match ends and reports to the game server
        TestGame.Do(Joystick + "-50 0");
        Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<RobotBattleEndPanel>(), 30));
        TestGame.Do(Joystick + "0 0");
        Player self = battle.SelfPlayer;
        Assert.True(self.Rank >= 1);
        Assert.Equal(string.Format("{0:N2} ", self.HomeCellNum / 3600f * 100) + "%", View.GetLabelText(GameObject.Find("Canvas/RobotBattleEndPanel/txt_homeArea")));
        Assert.Equal(self.KillNum.ToString(), View.GetLabelText(GameObject.Find("Canvas/RobotBattleEndPanel/m_kill/txt_killNum")));
        // the new best area went to the game server in CRobotQuandiMax
        Assert.True(TestGame.Until(() => Servers.Roles.Get(Singleton<RoleMgr>.Ins.RoleId).RobotBattleLand == self.HomeCellNum, 5));
        int area = self.HomeCellNum, kills = self.KillNum;

        TestGame.Do("click Canvas/RobotBattleEndPanel/m_btns/btn_returnMain");
        Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<MainPanel>(), 5));
        PlayerPrefsData.NeedOpenGamePlayDes = false;
        // the area and kills went to the day's robot match boards
        var role = Servers.Roles.Get(Singleton<RoleMgr>.Ins.RoleId);
        Assert.Equal(area, RankService.Value(role, EnumRankType.Role2Robot_OccupyLand, EnumTimeType.Day));
        Assert.Equal(kills, RankService.Value(role, EnumRankType.Role2Robot_KillNum, EnumTimeType.Day));
    }
}
