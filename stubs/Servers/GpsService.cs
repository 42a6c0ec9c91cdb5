// Stand-in for the game server's GPS module (gs.gps): nearby roles by their last known position
// with the client's filter, paged; the radar, which shows each other the roles that have it open
// within a kilometre; and shake, which pairs two roles that shake within a few seconds.
using System;
using System.Collections.Generic;
using System.Threading;
using gs.gps.msg;
using gs.role.msg;
using Filter = PlayerPrefsData;

public static class GpsService
{
    public const int PageSize = 20;
    /// <summary>Radar range in km: the radar screen spans 0.01 degree each way.</summary>
    public const float RadarKm = 1f;
    public const int ShakeMillis = 5000;

    static readonly object Gate = new object();
    static readonly List<Role> s_radar = new List<Role>();
    static Role s_shaker;
    static Timer s_shakeTimer;

    public static void Register(GameServer game)
    {
        game.On<CFindNearRole>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            SetPos(role, m.GPS);
            var found = new List<Role>();
            foreach (var other in Servers.Roles.All())
            {
                if (other != role && HasPos(other.Gps) && Matches(other, m)) found.Add(other);
            }
            found.Sort((a, b) => Km(m.GPS, a.Gps).CompareTo(Km(m.GPS, b.Gps)));
            int start = Math.Max(m.startPoint, 0);
            var reply = new SFindNearRole();
            for (int i = start; i < found.Count && i < start + PageSize; i++)
                reply.roles.Add(One(found[i]));
            reply.nextStartPoint = start + PageSize < found.Count ? start + PageSize : 0;
            s.Send(reply);
        });
        game.On<CRadarOpen>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            SetPos(role, m.GPS);
            lock (Gate)
            {
                foreach (var other in s_radar)
                {
                    if (other == role || Km(role.Gps, other.Gps) > RadarKm) continue;
                    game.Send(role, RadarAdd(other));
                    game.Send(other, RadarAdd(role));
                }
                if (!s_radar.Contains(role)) s_radar.Add(role);
            }
        });
        game.On<CRadarClose>((s, m) => CloseRadar(game, game.RoleOf(s)));
        game.On<CShake>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            lock (Gate)
            {
                var other = s_shaker;
                if (other != null && other != role && other.Session != null)
                {
                    s_shaker = null;
                    s_shakeTimer.Dispose();
                    game.Send(role, Shake(other));
                    game.Send(other, Shake(role));
                    return;
                }
                // waits for a partner; nobody (role id 0) when none shakes in time
                if (s_shakeTimer != null) s_shakeTimer.Dispose();
                s_shaker = role;
                s_shakeTimer = new Timer(state =>
                {
                    lock (Gate)
                    {
                        if (s_shaker != role) return;
                        s_shaker = null;
                    }
                    game.Send(role, new SShake());
                }, null, ShakeMillis, Timeout.Infinite);
            }
        });
        game.LoggedOff += role =>
        {
            CloseRadar(game, role);
            lock (Gate)
            {
                if (s_shaker == role) s_shaker = null;
            }
        };
    }

    /// <summary>
    /// The request's filter: sex (PlayerPrefsData's filter: female, male), age range (0 or -1: no
    /// bound), affective state (0: any), and online now or within onlineTime minutes (-1: any).
    /// </summary>
    static bool Matches(Role role, CFindNearRole m)
    {
        var sex = (Filter.NearbyRoleFilterSex)m.sex;
        if (sex == Filter.NearbyRoleFilterSex.sex_male && role.Space.basicInfo.sex != 1) return false;
        if (sex == Filter.NearbyRoleFilterSex.sex_female && role.Space.basicInfo.sex != 2) return false;
        if (m.minAge > 0 && role.Space.age < m.minAge) return false;
        if (m.maxAge > 0 && role.Space.age > m.maxAge) return false;
        if (m.affective_state > 0 && role.Space.affective_state != m.affective_state) return false;
        return m.onlineTime <= 0 || role.Session != null || FriendService.Now - role.OfflineTime <= m.onlineTime * 60;
    }

    static void CloseRadar(GameServer game, Role role)
    {
        if (role == null) return;
        lock (Gate)
        {
            if (!s_radar.Remove(role)) return;
            var cut = new SRadarCutRole();
            cut.roleId = role.Id;
            foreach (var other in s_radar)
            {
                if (Km(role.Gps, other.Gps) <= RadarKm) game.Send(other, cut);
            }
        }
    }

    /// <summary>A position of 0,0 is none (the client sends it when it has no location).</summary>
    static bool HasPos(GPS gps)
    {
        return gps.weiDu != 0 || gps.jingDu != 0;
    }

    static void SetPos(Role role, GPS gps)
    {
        if (HasPos(gps)) role.Gps = gps;
    }

    static float Km(GPS a, GPS b)
    {
        return GameConst.GetDistance(a.weiDu, a.jingDu, b.weiDu, b.jingDu);
    }

    static GPSRoleOne One(Role role)
    {
        var one = new GPSRoleOne();
        one.info = role.Space.basicInfo;
        one.GPS = role.Gps;
        return one;
    }

    static SRadarAddRole RadarAdd(Role role)
    {
        var add = new SRadarAddRole();
        add.info = One(role);
        return add;
    }

    static SShake Shake(Role role)
    {
        var shake = new SShake();
        shake.info = One(role);
        return shake;
    }
}
