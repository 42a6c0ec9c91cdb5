// Stand-in for the game server's rank and stat modules: the leaderboards (all roles or one's
// friends, by board and period), the charm boards of yesterday and the hall of fame, and the
// battle photos two roles took of each other. Values per board: kills and area are the best of a
// day (Record, fed by the battle replies), charm adds up over the day, fans and battle level come
// from the role space.
using System;
using System.Collections.Generic;
using gs.rank.msg;
using gs.stat.msg;

public static class RankService
{
    static readonly DateTime s_epoch = new DateTime(1970, 1, 1);

    /// <summary>The roles whose values a role's friend board lists besides its own (set by the friends replies).</summary>
    public static Func<Role, IEnumerable<long>> FriendIds = role => role.Cares.Keys;

    public static void Register(GameServer game)
    {
        game.On<CRankList>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            var reply = new SRankList();
            reply.rankType = m.rankType;
            reply.timeType = m.timeType;
            reply.list = Board(AllRoles(), m.rankType, m.timeType);
            reply.self.curBetter = Value(role, m.rankType, m.timeType);
            s.Send(reply);
        });
        game.On<CFriendRankList>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            var roles = new List<Role> { role };
            foreach (long id in FriendIds(role))
            {
                var friend = Servers.Roles.Get(id);
                if (friend != null && friend != role) roles.Add(friend);
            }
            var reply = new SFriendRankList();
            reply.rankType = m.rankType;
            reply.timeType = m.timeType;
            reply.list = Board(roles, m.rankType, m.timeType);
            s.Send(reply);
        });
        game.On<CYesterFlower>((s, m) =>
        {
            var reply = new SYesterFlower();
            foreach (var role in DayCharm(Today() - 1))
                reply.list.Add(PlayerOf(role));
            s.Send(reply);
        });
        game.On<CFameFlower>((s, m) =>
        {
            // the first of each past day that had charm, latest first
            var days = new SortedSet<int>();
            foreach (var role in AllRoles())
            {
                Dictionary<int, int> charm;
                if (role.RankDays.TryGetValue(EnumRankType.Charm, out charm)) days.UnionWith(charm.Keys);
            }
            var reply = new SFameFlower();
            foreach (int day in days.Reverse())
            {
                var first = DayCharm(day);
                if (day >= Today() || first.Count == 0) continue;
                var fame = new FameFlower();
                var date = s_epoch.AddDays(day);
                fame.month = date.Month;
                fame.day = date.Day;
                fame.info = PlayerOf(first[0]);
                reply.list.Add(fame);
            }
            s.Send(reply);
        });
    }

    /// <summary>
    /// Today's value of a board for the role: charm adds up, kills and area keep the best. The
    /// battle replies call it for boards 1 to 4 (EnumRankType).
    /// </summary>
    public static void Record(Role role, int rankType, int value)
    {
        Dictionary<int, int> days;
        if (!role.RankDays.TryGetValue(rankType, out days))
            role.RankDays[rankType] = days = new Dictionary<int, int>();
        int old;
        days.TryGetValue(Today(), out old);
        days[Today()] = rankType == EnumRankType.Charm ? old + value : Math.Max(old, value);
    }

    /// <summary>
    /// The roles' entries of one board and period, best first (ties: the higher role id first,
    /// as RankPanel sorts), at most Consts.DEFULT_RANK_NUM.
    /// </summary>
    public static List<OneRankInfo> Board(List<Role> roles, int rankType, int timeType)
    {
        var list = new List<OneRankInfo>();
        foreach (var role in roles)
        {
            var one = new OneRankInfo();
            one.roleInfo = role.Space.basicInfo;
            one.curBetter = Value(role, rankType, timeType);
            list.Add(one);
        }
        list.Sort((a, b) => a.curBetter != b.curBetter ? b.curBetter.CompareTo(a.curBetter) : b.roleInfo.roleId.CompareTo(a.roleInfo.roleId));
        if (list.Count > cfg.Consts.DEFULT_RANK_NUM) list.RemoveRange(cfg.Consts.DEFULT_RANK_NUM, list.Count - cfg.Consts.DEFULT_RANK_NUM);
        return list;
    }

    public static int Value(Role role, int rankType, int timeType)
    {
        if (rankType == EnumRankType.Fans) return role.Space.fansNum;
        if (rankType == EnumRankType.BattleLevel) return role.Space.battleLevel;
        int value = 0;
        // the client's own best robot area (CRobotQuandiMax) counts for all time
        if (rankType == EnumRankType.Role2Robot_OccupyLand && (timeType == EnumTimeType.Total || timeType == EnumTimeType.None))
            value = role.RobotBattleLand;
        Dictionary<int, int> days;
        if (role.RankDays.TryGetValue(rankType, out days))
        {
            foreach (var day in days)
            {
                if (InPeriod(day.Key, timeType))
                    value = rankType == EnumRankType.Charm ? value + day.Value : Math.Max(value, day.Value);
            }
        }
        return value;
    }

    /// <summary>Every role the server holds (ids are given in order from 10001).</summary>
    public static List<Role> AllRoles()
    {
        var roles = new List<Role>();
        for (long id = 10001; Servers.Roles.Get(id) != null; id++)
            roles.Add(Servers.Roles.Get(id));
        return roles;
    }

    static int Today()
    {
        return (int)(DateTime.Today - s_epoch).TotalDays;
    }

    static bool InPeriod(int day, int timeType)
    {
        DateTime date = s_epoch.AddDays(day), today = DateTime.Today;
        switch (timeType)
        {
            case EnumTimeType.Day:
                return date == today;
            case EnumTimeType.Week:
                // from this week's Monday
                return date >= today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
            case EnumTimeType.Month:
                return date.Year == today.Year && date.Month == today.Month;
        }
        return true;
    }

    /// <summary>The roles with charm on that day, most first.</summary>
    static List<Role> DayCharm(int day)
    {
        var roles = AllRoles().FindAll(role => DayValue(role, day) > 0);
        roles.Sort((a, b) => DayValue(b, day).CompareTo(DayValue(a, day)));
        return roles;
    }

    static int DayValue(Role role, int day)
    {
        Dictionary<int, int> charm;
        int value = 0;
        if (role.RankDays.TryGetValue(EnumRankType.Charm, out charm)) charm.TryGetValue(day, out value);
        return value;
    }

    static PlayerOne PlayerOf(Role role)
    {
        var one = new PlayerOne();
        one.roleId = role.Id;
        one.name = role.Name;
        one.sex = role.Space.basicInfo.sex;
        one.photo_vision = role.Space.basicInfo.photo_vision;
        return one;
    }
}
