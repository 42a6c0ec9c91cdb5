using System;
using gs.rank.msg;
using UnityEngine;
using Xunit;

/// <summary>
/// Online matches: the lobby's limited-match button plays a short match against
/// the stand-in game and battle servers, through Battle, Client2Bs, BattlePanel and BattleEndPanel.
/// </summary>
public class BattleServerTests
{
    const string Joystick = "drag Canvas/BattlePanel/m_main/m_littleYaoganParent ";

    /// <summary>A finger's flick on the joystick: pressed, moved by (dx, dy), lifted.</summary>
    static void Turn(int dx, int dy)
    {
        TestGame.Do(Joystick + dx + " " + dy);
        TestGame.Do(Joystick + "0 0");
    }

    /// <summary>
    /// Puts back the match length and the role's level (the other tests take the level a new role
    /// has), leaves the battle and shows the lobby.
    /// </summary>
    static void BackToLobby(int seconds, int level)
    {
        BattleService.Bs.Seconds = seconds;
        var roleMgr = Singleton<RoleMgr>.Ins;
        Servers.Roles.Get(roleMgr.RoleId).Space.battleLevel = roleMgr.BattleLevel = level;
        Singleton<Battle>.Ins.Close();
        ViewMgr.Ins.JumpToView<MainPanel>(null, true);
    }

    static string Label(string path)
    {
        return View.GetLabelText(GameObject.Find("Canvas/BattleEndPanel/" + path));
    }

    [Fact]
    public void LimitButtonPlaysAMatchThatCapturesAreaAndEndsWithTheRank()
    {
        TestGame.EnterLobby();
        int seconds = BattleService.Bs.Seconds;
        BattleService.Bs.Seconds = 10;
        var roleMgr = Singleton<RoleMgr>.Ins;
        var battle = Singleton<Battle>.Ins;
        int gold = roleMgr.Gold, level = roleMgr.BattleLevel;
        var role = Servers.Roles.Get(roleMgr.RoleId);
        role.RankDays.Remove(EnumRankType.Role2Role_KillNum);
        role.RankDays.Remove(EnumRankType.Role2Role_OccupyLand);
        try
        {
            TestGame.Do("click Canvas/MainPanel/btn_limit");
            Assert.True(TestGame.Until(() => battle.SelfPlayer != null && battle.SelfPlayer.mCell != null && ViewMgr.Ins.IsShow<BattlePanel>(), 10));
            Assert.Equal(Battle.Mode.Xianshi, battle.BattleMode);

            // out of home towards the middle of the map, one column aside, and back: a closed loop
            Player self = battle.SelfPlayer;
            int home = self.HomeCellNum;
            int up = self.mCell.Row < 30 ? 1 : -1;
            Turn(0, up * 50);
            TestGame.Do("wait 1");
            int col = self.mCell.Col;
            Turn(col < 30 ? 50 : -50, 0);
            Assert.True(TestGame.Until(() => self.mCell.Col != col, 2));
            Turn(0, -up * 50);
            Assert.True(TestGame.Until(() => self.HomeCellNum > home, 3));

            // then out of the map at the nearer side: it dies with its land and kills, and when the
            // server's time runs out (BattleEnd) its report puts it after the living, where the result
            // ranks it; the game server's reward for that rank opens the result
            Turn(self.mCell.Col < 30 ? -50 : 50, 0);
            Assert.True(TestGame.Until(() => self.Dead, 8));
            int area = self.HomeCellNum, kills = self.KillNum;
            Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<BattleEndPanel>(), 15));
            int rank = self.Rank, won = roleMgr.Gold - gold;
            Assert.Equal(cfg.LevelCfg.Get(roleMgr.BattleLevel).rankGold[rank - 1], won);
            Assert.Equal(role.Gold, roleMgr.Gold);

            // the level page, the reward page (the coins given), the finish list with the rank and area
            TestGame.Do("wait 1.2");
            if (GameObject.Find("Canvas/BattleEndPanel/m_rankPanel") != null)
                TestGame.Do("click Canvas/BattleEndPanel/m_rankPanel/btn_rankPanelContinue");
            Assert.Equal(won.ToString(), Label(rank <= 3 ? "m_boxPanel/m_boxAndCoin/txt_boxCoinNum" : "m_boxPanel/m_onlyGetCoin/txt_onlyCoinCoinNum"));
            TestGame.Do("wait 1.2");
            TestGame.Do("click Canvas/BattleEndPanel/m_boxPanel/btn_boxContinue");
            Assert.Equal(rank.ToString(), Label("m_finishPanel/m_myRank/txt_rank"));
            Assert.Equal("0.00%", Label("m_finishPanel/m_myRank/txt_area"));
            TestGame.Do("click Canvas/BattleEndPanel/m_finishPanel/btn_toMainPanel");
            Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<MainPanel>(), 5));
            // the day's area and kill boards hold what it did
            Assert.Equal(area, RankService.Value(role, EnumRankType.Role2Role_OccupyLand, EnumTimeType.Day));
            Assert.Equal(kills, RankService.Value(role, EnumRankType.Role2Role_KillNum, EnumTimeType.Day));
        }
        finally
        {
            BackToLobby(seconds, level);
        }
    }

    [Fact]
    public void TheReportRanksTheLivingAsTheResultDoesWhenLandChangedSinceTheBoardSorted()
    {
        TestGame.EnterLobby();
        int seconds = BattleService.Bs.Seconds;
        BattleService.Bs.Seconds = 15;
        var roleMgr = Singleton<RoleMgr>.Ins;
        var battle = Singleton<Battle>.Ins;
        int gold = roleMgr.Gold, level = roleMgr.BattleLevel;
        try
        {
            TestGame.Do("click Canvas/MainPanel/btn_limit");
            Assert.True(TestGame.Until(() => battle.SelfPlayer != null && ViewMgr.Ins.IsShow<BattlePanel>(), 10));
            // a robot joins; after the battle board's last sort the role's land moves it to the other
            // end of the living, and the match ends then: it is paid the rank the result shows
            Assert.True(TestGame.Until(() => battle.AlivePlayerList.Count > 1, 10));
            TestGame.Do("wait 1.2");
            Player self = battle.SelfPlayer;
            self.HomeCellNum = battle.AlivePlayerList[0] == self ? 0 : battle.AlivePlayerList[0].HomeCellNum + 1;
            battle.OnBattleEnd(null);
            Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<BattleEndPanel>() && roleMgr.Gold != gold, 5));
            Assert.Equal(cfg.LevelCfg.Get(roleMgr.BattleLevel).rankGold[self.Rank - 1], roleMgr.Gold - gold);
        }
        finally
        {
            BackToLobby(seconds, level);
        }
    }

    [Fact]
    public void AReconnectAfterADropFetchesTheMissedFramesAndTheMatchGoesOn()
    {
        TestGame.EnterLobby();
        int seconds = BattleService.Bs.Seconds;
        BattleService.Bs.Seconds = 5;
        var battle = Singleton<Battle>.Ins;
        int level = Singleton<RoleMgr>.Ins.BattleLevel;
        try
        {
            TestGame.Do("click Canvas/MainPanel/btn_limit");
            Assert.True(TestGame.Until(() => battle.SelfPlayer != null && ViewMgr.Ins.IsShow<BattlePanel>(), 10));
            Player self = battle.SelfPlayer;

            // the connection drops; BattlePanel asks, its OK connects again, the room answers with its
            // history (passed over) and the client asks for the frames it lacks
            Client2Bs.Ins.Close(false);
            Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<MessageBoxPanel>(), 2));
            TestGame.Do("wait 0.5");
            int tick = battle.TickNum;
            TestGame.Do("click Canvas/MessageBoxPanel/btn_ok");
            Assert.True(TestGame.Until(() => battle.TickNum > tick + 20, 5));
            Assert.Same(self, battle.SelfPlayer);
            Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<BattleEndPanel>(), 8), Host.Show());
        }
        finally
        {
            BackToLobby(seconds, level);
        }
    }

    [Fact]
    public void AWrongKeyIsRefusedAndTheClientReturnsToTheLobby()
    {
        TestGame.EnterLobby();
        var battle = Singleton<Battle>.Ins;
        var handler = gs.battle.msg.SClickBattle.handler;
        // the key is spoilt after SClickBattle set it, before CEnterRoom carries it
        gs.battle.msg.SClickBattle.handler = msg => { handler(msg); battle.SecretCode++; };
        try
        {
            TestGame.Do("click Canvas/MainPanel/btn_limit");
            Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<MessageBoxPanel>(), 5));
            Assert.Equal(Utils.GetString(206), View.GetLabelText(GameObject.Find("Canvas/MessageBoxPanel/txt_content")));
            Assert.Null(battle.SelfPlayer);
            TestGame.Do("click Canvas/MessageBoxPanel/btn_ok");
            Assert.True(ViewMgr.Ins.IsShow<MainPanel>());
            Assert.False(ViewMgr.Ins.IsShow<BattlePanel>());
        }
        finally
        {
            gs.battle.msg.SClickBattle.handler = handler;
            battle.Close();
        }
    }
}
