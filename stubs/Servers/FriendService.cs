// Stand-in for the game server's friend module (gs.friends) and its enemy list (gs.stat): follow
// and unfollow, remarks, the blacklist, fans and new fans, the friend lists at login, online status
// pushed to a role's fans, search by role id, and the battle photo counts behind CLookPhoto. Kept
// per role in memory (Role.Cares, Fans, Blacks, NewFans, Enemies).
using System;
using System.Collections.Generic;
using gs.friends.msg;
using gs.stat.msg;

public static class FriendService
{
    /// <summary>Guards the friend fields of every role: log off comes on a network thread.</summary>
    static readonly object Gate = new object();

    public static int Now
    {
        get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    public static void Register(GameServer game)
    {
        game.On<CCare>((s, m) => Care(game, s, m.roleId));
        game.On<CCareCancel>((s, m) => Relation(game, s, m.roleId, CancelCare));
        game.On<CBlack>((s, m) => Relation(game, s, m.roleId, Black));
        game.On<CBlackDelete>((s, m) => Relation(game, s, m.roleId, (g, role, id) =>
        {
            if (!role.Blacks.Remove(id)) return;
            var reply = new SBlackDelete();
            reply.roleId = id;
            g.Send(role, reply);
        }));
        game.On<CChangeRename>((s, m) => Relation(game, s, m.roleId, (g, role, id) =>
        {
            CareRoleInfo care;
            if (!role.Cares.TryGetValue(id, out care)) return;
            care.rename = m.rename;
            var reply = new SChangeRename();
            reply.roleId = id;
            reply.rename = m.rename;
            g.Send(role, reply);
        }));
        game.On<CClearNewFans>((s, m) => Relation(game, s, 0, (g, role, id) => role.NewFans.Clear()));
        game.On<CSearchByRoleId>((s, m) =>
        {
            var role = game.RoleOf(s);
            var target = Servers.Roles.Get(m.roleId);
            if (role == null) return;
            if (target == null || target == role)
            {
                Error(s, SFriendError.NOT_SEARCH_ROLEID);
                return;
            }
            var reply = new SSearchByRoleId();
            reply.roleInfo = target.Space.basicInfo;
            s.Send(reply);
        });
        game.On<CBattlePhoto>((s, m) => Relation(game, s, 0, (g, role, id) =>
        {
            foreach (var photo in m.photos)
            {
                var other = Servers.Roles.Get(photo.Key);
                if (other == null || other == role) continue;
                Enemy(role, other).lookTimes += photo.Value;
                Enemy(other, role).beLookTimes += photo.Value;
            }
        }));
        game.On<CLookPhoto>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            var reply = new SLookPhoto();
            lock (Gate)
            {
                reply.roles.AddRange(role.Enemies.Values);
            }
            reply.roles.Sort((a, b) => b.lastBattleTime.CompareTo(a.lastBattleTime));
            s.Send(reply);
        });
        game.LoggedIn += role => Online(game, role, true);
        game.LoggedOff += role => Online(game, role, false);
    }

    /// <summary>The three friend lists sent at login.</summary>
    public static SFriendInfo Info(Role role)
    {
        var info = new SFriendInfo();
        lock (Gate)
        {
            foreach (var fan in role.Fans)
                info.fans.Add(FansInfo(Servers.Roles.Get(fan.Key), fan.Value));
            foreach (var black in role.Blacks)
                info.blacks.Add(BlackInfo(Servers.Roles.Get(black.Key), black.Value));
            foreach (var care in role.Cares.Values)
            {
                care.onlineStatus = Servers.Roles.Get(care.roleInfo.roleId).Session != null;
                info.cares.Add(care);
            }
        }
        return info;
    }

    /// <summary>
    /// Refused when the role does not exist or is oneself (NOT_SEARCH_ROLEID), or when either side
    /// has blacklisted the other (IS_BLACK_NOT_CARE); the followed role gets its new fan.
    /// </summary>
    static void Care(GameServer game, Net.Session s, long roleId)
    {
        var role = game.RoleOf(s);
        if (role == null) return;
        var target = Servers.Roles.Get(roleId);
        if (target == null || target == role)
        {
            Error(s, SFriendError.NOT_SEARCH_ROLEID);
            return;
        }
        lock (Gate)
        {
            if (role.Blacks.ContainsKey(target.Id) || target.Blacks.ContainsKey(role.Id))
            {
                Error(s, SFriendError.IS_BLACK_NOT_CARE);
                return;
            }
            if (role.Cares.ContainsKey(target.Id)) return;
            var care = new CareRoleInfo();
            care.roleInfo = target.Space.basicInfo;
            care.careTime = Now;
            care.onlineStatus = target.Session != null;
            role.Cares[target.Id] = care;
            target.Fans[role.Id] = care.careTime;
            target.NewFans.Add(role.Id);
            Count(role, target);

            var reply = new SCare();
            reply.info = care;
            s.Send(reply);
            var add = new SFansAdd();
            add.info = FansInfo(role, care.careTime);
            game.Send(target, add);
            var news = new SNewFans();
            news.newRoleIds = new HashSet<long>(target.NewFans);
            game.Send(target, news);
        }
    }

    static void CancelCare(GameServer game, Role role, long roleId)
    {
        if (!role.Cares.Remove(roleId)) return;
        var target = Servers.Roles.Get(roleId);
        target.Fans.Remove(role.Id);
        target.NewFans.Remove(role.Id);
        Count(role, target);
        var reply = new SCareCancel();
        reply.roleId = roleId;
        game.Send(role, reply);
        var cut = new SFansCut();
        cut.roleId = role.Id;
        game.Send(target, cut);
    }

    static void Black(GameServer game, Role role, long roleId)
    {
        var target = Servers.Roles.Get(roleId);
        if (target == null || target == role || role.Blacks.ContainsKey(roleId)) return;
        role.Blacks[roleId] = Now;
        var reply = new SBlack();
        reply.info = BlackInfo(target, Now);
        game.Send(role, reply);
    }

    /// <summary>Runs a change of the sender's relations under the lock.</summary>
    static void Relation(GameServer game, Net.Session s, long roleId, Action<GameServer, Role, long> change)
    {
        var role = game.RoleOf(s);
        if (role == null) return;
        lock (Gate)
        {
            change(game, role, roleId);
        }
    }

    /// <summary>Tells the role's fans that it came online or went off; at login it gets its unseen fans.</summary>
    static void Online(GameServer game, Role role, bool online)
    {
        lock (Gate)
        {
            if (!online) role.OfflineTime = Now;
            var status = new SOnlineStatus();
            status.roleId = role.Id;
            status.status = online;
            foreach (long fan in role.Fans.Keys)
                game.Send(Servers.Roles.Get(fan), status);
            if (online && role.NewFans.Count > 0)
            {
                var news = new SNewFans();
                news.newRoleIds = new HashSet<long>(role.NewFans);
                game.Send(role, news);
            }
        }
    }

    static void Count(Role role, Role target)
    {
        role.Space.careNum = role.Cares.Count;
        target.Space.fansNum = target.Fans.Count;
    }

    static FansRoleInfo FansInfo(Role fan, int fansTime)
    {
        var info = new FansRoleInfo();
        info.roleInfo = fan.Space.basicInfo;
        info.GPS = fan.Gps;
        info.careNum = fan.Cares.Count;
        info.fansNum = fan.Fans.Count;
        info.fansTime = fansTime;
        return info;
    }

    static BlackRoleInfo BlackInfo(Role black, int blackTime)
    {
        var info = new BlackRoleInfo();
        info.roleInfo = black.Space.basicInfo;
        info.blackTime = blackTime;
        return info;
    }

    static LookPhotoRole Enemy(Role role, Role other)
    {
        LookPhotoRole enemy;
        if (!role.Enemies.TryGetValue(other.Id, out enemy))
        {
            enemy = new LookPhotoRole();
            enemy.roleInfo = other.Space.basicInfo;
            role.Enemies[other.Id] = enemy;
        }
        enemy.lastBattleTime = Now;
        return enemy;
    }

    static void Error(Net.Session s, int code)
    {
        var error = new SFriendError();
        error.code = code;
        s.Send(error);
    }
}
