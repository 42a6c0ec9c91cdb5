// Stand-in for the game server's battle module and its half of the battle server: CClickBattle puts
// the role into a room of the stand-in battle server (BattleServer) and answers SClickBattle with
// its address 127.0.0.1, port, key and room; after a match the role's report gives its kills and
// area for the boards (RankService) and its rank, and with it the reward the result screen shows:
// SBattleDropBox (a box for the first three), STotalBattleNumChange,
// SGoldChange (LevelCfg.rankGold of the rank) and SLevelChange (a star up when the rank is within
// rankRole_addStar, down from rankRole_cutStar on, never below level 1), which opens BattleEndPanel.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using bs.battle.msg;
using cfg;
using gs.battle.msg;
using gs.box.msg;
using gs.rank.msg;
using gs.role.msg;
using gs.rolespace.msg;

public static class BattleService
{
    public static BattleServer Bs;
    private static GameServer s_game;

    /// <summary>Starts the battle server on 127.0.0.1:bsPort (0 = a free one) and takes CClickBattle.</summary>
    public static void Register(GameServer game, int bsPort)
    {
        s_game = game;
        if (LevelCfg.GetAllList() == null) LoadCfg(LevelCfg.Path, LevelCfg.Load);
        if (Robot2Cfg.GetAllList() == null) LoadCfg(Robot2Cfg.Path, Robot2Cfg.Load);
        Bs = new BattleServer(Servers.Roles);
        System.Console.WriteLine("[servers] battle " + Bs.Listen(bsPort));

        game.On<CClickBattle>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            var room = Bs.Join(role, m.battleType);
            var reply = new SClickBattle();
            reply.battleType = room.BattleType;
            reply.bsIP = "127.0.0.1";
            reply.bsPort = Bs.Port;
            reply.secretKey = room.SecretKey;
            reply.roomId = room.Id;
            reply.isLookBattle = false;
            s.Send(reply);
        });
    }

    /// <summary>After login: the role's room has started and still runs, so the client may go back into it.</summary>
    public static void LoginConnect(Role role)
    {
        var room = Bs.RoomOf(role.Id);
        if (room == null || !room.Started) return;
        var msg = new SLoginConnectBattle();
        msg.roomId = room.Id;
        msg.battleType = room.BattleType;
        msg.bsIP = "127.0.0.1";
        msg.bsPort = Bs.Port;
        msg.secretKey = room.SecretKey;
        s_game.Send(role, msg);
    }

    /// <summary>The role as the battle shows it (the client puts its own skins on itself).</summary>
    public static PlayerInfo Info(Role role)
    {
        var basic = role.Space.basicInfo;
        var info = new PlayerInfo();
        info.roleId = role.Id;
        info.name = basic.name;
        info.photoSerial = basic.photo_vision;
        info.headId = basic.headId;
        info.headFrameId = basic.head_frame;
        info.battleLevel = role.Space.battleLevel;
        info.sex = basic.sex;
        return info;
    }

    /// <summary>The robots a room brings in BattleStart, from Robot2Cfg as the client makes its own.</summary>
    public static List<PlayerInfo> Robots()
    {
        var robots = new List<PlayerInfo>();
        foreach (var robot in (Robot2Cfg.GetAllList() ?? new List<Robot2Cfg>()).Take(BattleRoom.MaxPlayers - 1))
        {
            var info = new PlayerInfo();
            info.roleId = -(robot.id + 10000);
            info.name = robot.name;
            info.sex = robot.sex;
            info.headId = robot.headId;
            info.headFrameId = robot.headFrameId;
            info.roleskin = robot.roleSkinId;
            info.trailSkill = robot.tuoWeiId;
            info.tailEffect = robot.effectId;
            info.homeskin = robot.waterMarkId;
            robots.Add(info);
        }
        return robots;
    }

    /// <summary>
    /// The role's rank among the records and its reward, sent in the order the client wants them:
    /// SLevelChange last, as it opens the result. The client sends the living players as its battle
    /// board ranked them by area, then kills (BattlePanel.UpdateBattleRank, each second), then the
    /// dead in the order they died, which BattleEndPanel ranks last: the rank is the place in that
    /// order. The role's kills and area go to the online match boards.
    /// </summary>
    public static void Reward(Role role, long roomId, List<BattleRecord> records)
    {
        int rank = records.FindIndex(r => r.roleId == role.Id) + 1;
        if (rank == 0) return;
        RankService.Record(role, EnumRankType.Role2Role_KillNum, records[rank - 1].kill);
        RankService.Record(role, EnumRankType.Role2Role_OccupyLand, records[rank - 1].occupyLand);

        var space = role.Space;
        int oldLevel = space.battleLevel;
        var rule = Level(oldLevel);
        if (rule != null && rank <= rule.rankRole_addStar)
            space.battleLevel++;
        else if (rule != null && rank >= rule.rankRole_cutStar && oldLevel > 1)
            space.battleLevel--;
        var now = Level(space.battleLevel);
        int gold = now != null && rank <= now.rankGold.Count ? now.rankGold[rank - 1] : 0;
        role.Gold += gold;
        space.totalBattleNum++;
        if (rank == 1) space.rank_first_num++;
        if (rank == 2) space.rank_second_num++;
        if (rank == 3) space.rank_third_num++;

        // the first three win a box, kept in a free box slot
        var box = new SBattleDropBox();
        box.boxId = rank <= 3 ? 1 : -1;
        box.isGain = box.boxId != -1 && BoxService.AddBox(role, box.boxId) >= 0;
        s_game.Send(role, box);
        var total = new STotalBattleNumChange();
        total.totalNum = space.totalBattleNum;
        total.rankFirst = space.rank_first_num;
        total.rankSecond = space.rank_second_num;
        total.rankThird = space.rank_third_num;
        s_game.Send(role, total);
        var money = new SGoldChange();
        money.curMoney = role.Gold;
        money.change = gold;
        s_game.Send(role, money);
        var level = new SLevelChange();
        level.roomId = roomId;
        level.oldLevel = oldLevel;
        level.level = space.battleLevel;
        s_game.Send(role, level);
    }

    /// <summary>The level's row; past the table, its last row (as BattleEndPanel reads it).</summary>
    private static LevelCfg Level(int level)
    {
        var all = LevelCfg.GetAllList();
        if (all == null || all.Count == 0) return null;
        return LevelCfg.Get(level) ?? all[all.Count - 1];
    }

    private static void LoadCfg(string name, CfgManager.OnLoaded load)
    {
        string file = Path.Combine(Servers.RepoRoot, "StreamingAssets", "cfg", name);
        if (File.Exists(file)) load(File.ReadAllBytes(file));
    }
}
