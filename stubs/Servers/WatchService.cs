// Stand-in for the game server's live-watch (zhibo) and setting modules: the lists of running
// rooms by battle type, entering one as a watcher (SClickBattle with isLookBattle, as Battle starts
// watching from it; SWatchRoom has no handler in the client) or SWatchError, and the chat setting
// the chat replies read (Role.OnlyFriendChat, sent back at login in SSetingInfo).
using System;
using System.Collections.Generic;
using gs.battle.msg;
using gs.setting.msg;
using gs.zhibo.msg;

public static class WatchService
{
    /// <summary>The rooms the battle server is running now, a copy per call (set by the battle server).</summary>
    public static Func<IEnumerable<LiveRoom>> Rooms = () => new LiveRoom[0];

    public static void Register(GameServer game)
    {
        // popular: most watched first; manito (top players): highest battle level first
        game.On<CPopularZhibo>((s, m) =>
        {
            var reply = new SPopularZhibo();
            reply.battleType = m.battleType;
            reply.info = List(m.battleType, (a, b) => b.number.CompareTo(a.number));
            s.Send(reply);
        });
        game.On<CManitoZhibo>((s, m) =>
        {
            var reply = new SManitoZhibo();
            reply.battleType = m.battleType;
            reply.info = List(m.battleType, (a, b) => b.maxLevel.CompareTo(a.maxLevel));
            s.Send(reply);
        });
        game.On<CWatchRoom>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            LiveRoom room = null;
            foreach (var one in Rooms())
            {
                if (m.otherId != 0 ? one.RoleIds.Contains(m.otherId) : one.RoomId == m.roomId) room = one;
            }
            int code = 0;
            if (m.otherId == role.Id || room != null && room.RoleIds.Contains(role.Id))
                code = SWatchError.Is_Oneself_Battle;
            else if (room == null)
                code = m.otherId != 0 ? SWatchError.Role_NOt_In_Battle : SWatchError.Room_Is_Finished;
            if (code != 0)
            {
                var error = new SWatchError();
                error.code = code;
                s.Send(error);
                return;
            }
            var reply = new SClickBattle();
            reply.battleType = room.BattleType;
            reply.bsIP = "127.0.0.1";
            reply.bsPort = room.Port;
            reply.secretKey = room.SecretKey;
            reply.roomId = room.RoomId;
            reply.isLookBattle = true;
            s.Send(reply);
        });
        game.On<CSetChat>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            role.OnlyFriendChat = m.onlyFriendChat;
            var reply = new SSetChat();
            reply.onlyFriendChat = m.onlyFriendChat;
            s.Send(reply);
        });
    }

    /// <summary>One entry per room of the type, shown by its highest-level player.</summary>
    static List<ZhiboRoom> List(int battleType, Comparison<ZhiboRoom> order)
    {
        var list = new List<ZhiboRoom>();
        foreach (var room in Rooms())
        {
            Role host = null;
            foreach (long id in room.RoleIds)
            {
                var role = Servers.Roles.Get(id);
                if (role != null && (host == null || role.Space.battleLevel > host.Space.battleLevel)) host = role;
            }
            if (room.BattleType != battleType || host == null) continue;
            var info = host.Space.basicInfo;
            var one = new ZhiboRoom();
            one.roomId = room.RoomId;
            one.roleId = host.Id;
            one.name = info.name;
            one.photo_vision = info.photo_vision;
            one.headId = info.headId;
            one.head_frame = info.head_frame;
            one.sex = info.sex;
            one.maxLevel = host.Space.battleLevel;
            one.number = room.Watchers;
            list.Add(one);
        }
        list.Sort(order);
        return list;
    }
}
