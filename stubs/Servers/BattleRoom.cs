// Stand-in for one room of the battle server: the frames of a limited-time match. Frame 0 opens
// with BattleStart (seed, robots); the players' commands become scripts of the next frame; one
// SCommands (scripts, then Tick{opSerial, tickSerial}) goes to every session of the room each 50 ms
// on a monotonic clock, SBattleInfo each second; when the time is up a frame carries BattleEnd and
// the frames stop (the sessions stay open). Everything runs under the room's lock, so an entering
// session gets its history and then every later frame.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using bs.battle.msg;
using Net;
using Share;

public class BattleRoom
{
    public const int TickMs = 50;
    public const int MaxPlayers = 10;

    public readonly long Id;
    /// <summary>The battle type asked in CClickBattle.</summary>
    public readonly int BattleType;
    /// <summary>The key CEnterRoom must carry as randCode.</summary>
    public readonly long SecretKey;
    /// <summary>The roles that clicked into the room (robots not included).</summary>
    public readonly List<long> RoleIds = new List<long>();
    public int Watchers;
    public bool Started;

    private readonly Func<int> m_seconds;
    private readonly Action<BattleRoom> m_onEnd;
    private readonly List<byte[]> m_frames = new List<byte[]>();
    private readonly List<Session> m_sessions = new List<Session>();
    private readonly HashSet<long> m_entered = new HashSet<long>();
    private readonly Dictionary<long, short> m_moves = new Dictionary<long, short>();
    private readonly Dictionary<long, int> m_speakIds = new Dictionary<long, int>();
    private Octets m_pending = new Octets();
    private int m_tick, m_opSerial, m_endTick;

    /// <summary>seconds gives the length of the match when its first player enters.</summary>
    public BattleRoom(long id, int battleType, long secretKey, int seed, List<PlayerInfo> robots, Func<int> seconds, Action<BattleRoom> onEnd)
    {
        Id = id;
        BattleType = battleType;
        SecretKey = secretKey;
        m_seconds = seconds;
        m_onEnd = onEnd;
        var start = new BattleStart();
        start.seed = seed;
        start.robots = robots;
        Script(BattleStart.ID, start);
    }

    /// <summary>Milliseconds of the match still to run (0 before it starts).</summary>
    public int TimeLeft
    {
        get { lock (this) return (m_endTick - m_tick) * TickMs; }
    }

    /// <summary>
    /// The session joins the broadcast: SEnterRoom, the speak ids so far, the history up to now
    /// and its end, the time left. A player (info given) who has not entered yet enters in the next
    /// frame; a watcher (info null) only looks. The first entry starts the frames.
    /// </summary>
    public void Enter(Session session, PlayerInfo info)
    {
        lock (this)
        {
            if (!Started)
            {
                Started = true;
                m_endTick = m_seconds() * 1000 / TickMs;
                var thread = new Thread(Run);
                thread.IsBackground = true;
                thread.Start();
            }
            if (info == null)
                Watchers++;
            else if (m_entered.Add(info.roleId))
            {
                var enter = new EnterPlayer();
                enter.player = info;
                Script(EnterPlayer.ID, enter);
            }

            var entered = new SEnterRoom();
            entered.roomId = Id;
            entered.sessionId = session.id;
            session.Send(entered);
            if (m_speakIds.Count > 0)
            {
                var ids = new SPlayerSpeakIds();
                ids.ids = new Dictionary<long, int>(m_speakIds);
                session.Send(ids);
            }
            var history = new SHistoryScripts();
            var all = new MemoryStream();
            foreach (var frame in m_frames)
                all.Write(frame, 0, frame.Length);
            history.cmds = new Octets(all.ToArray(), (int)all.Length);
            history.currentFrame = m_tick;
            session.Send(history);
            session.Send(new SHistoryScriptFinish());
            session.Send(Info());
            m_sessions.Add(session);
        }
    }

    public void Leave(Session session, bool watcher)
    {
        lock (this)
        {
            if (m_sessions.Remove(session) && watcher) Watchers--;
        }
    }

    /// <summary>A script for the next frame.</summary>
    public void Script(int id, Marshal script)
    {
        lock (this)
        {
            m_pending.push((byte)id).push(script);
        }
    }

    /// <summary>The player's last direction asked in this frame goes into the next one.</summary>
    public void Move(long roleId, short dir)
    {
        lock (this)
        {
            m_moves[roleId] = dir;
        }
    }

    public void Speak(long roleId, int speakId)
    {
        lock (this)
        {
            m_speakIds[roleId] = speakId;
            var msg = new SPlayerSpeakId();
            msg.roleId = roleId;
            msg.speakId = speakId;
            Broadcast(msg);
        }
    }

    /// <summary>CRequestTickData: every frame from tickSerial on, again.</summary>
    public void Resend(Session session, int tickSerial)
    {
        lock (this)
        {
            for (int t = Math.Max(tickSerial, 0); t < m_frames.Count; t++)
                session.Send(Commands(m_frames[t]));
        }
    }

    /// <summary>Frame k goes out k * 50 ms after the start; a late frame is caught up at once.</summary>
    private void Run()
    {
        var clock = Stopwatch.StartNew();
        while (true)
        {
            long wait = (long)m_tick * TickMs - clock.ElapsedMilliseconds;
            if (wait > 0) Thread.Sleep((int)wait);
            lock (this)
            {
                if (Step()) break;
            }
        }
        m_onEnd(this);
    }

    /// <summary>Builds and sends the frame m_tick; true after the frame that ends the battle.</summary>
    private bool Step()
    {
        foreach (var pair in m_moves)
        {
            var move = new bs.battle.msg.Move();
            move.roleId = pair.Key;
            move.direction = pair.Value;
            m_pending.push((byte)bs.battle.msg.Move.ID).push(move);
        }
        m_moves.Clear();
        bool end = m_tick == m_endTick;
        if (end) m_pending.push((byte)BattleEnd.ID).push(new BattleEnd());

        bool hasScripts = m_pending.Size > 0;
        var tick = new Tick();
        tick.opSerial = m_opSerial;
        tick.tickSerial = m_tick;
        m_pending.push((byte)Tick.ID).push(tick);
        byte[] frame = m_pending.getBytes();
        m_pending = new Octets();
        m_frames.Add(frame);
        Broadcast(Commands(frame));

        // opSerial counts the earlier frames that carried scripts
        if (hasScripts) m_opSerial++;
        if (m_tick % (1000 / TickMs) == 0) Broadcast(Info());
        m_tick++;
        return end;
    }

    private void Broadcast(Message msg)
    {
        foreach (var session in m_sessions)
            session.Send(msg);
    }

    private static SCommands Commands(byte[] frame)
    {
        var msg = new SCommands();
        msg.cmds = new Octets(frame, frame.Length);
        return msg;
    }

    private SBattleInfo Info()
    {
        var info = new SBattleInfo();
        info.timeLeft = (m_endTick - m_tick) * TickMs;
        return info;
    }
}
