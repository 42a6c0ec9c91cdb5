// Stand-in for the battle server (bs): TCP on 127.0.0.1 with the client's own bs message classes
// (online.AllBsMsgs) over the game server's frames. It keeps the running rooms (BattleRoom) that
// the game server's CClickBattle fills: CEnterRoom checks room and key, then the room sends the
// entry, its history and its frames; CMove, CPlayerOperation, CPlayerRebirth and CChangePhoto
// become scripts of the next frame, CRequestTickData resends, Ping gets Pang, KeepTcpAlive is kept
// quiet, CBattleEndData goes to the game server's result (BattleService.Reward). UDP is not served:
// the client's hellos go unanswered and it stays on TCP. Env GAME_BATTLE_SECONDS sets the length
// of a match (default cfg.Consts.XianshiTime).
using System;
using System.Collections.Generic;
using bs.battle.msg;
using bs.online.msg;
using Net;

public class BattleServer : ServerManager
{
    private class Member
    {
        public BattleRoom Room;
        public long RoleId;
        public bool Watch;
        public bool Reported;
    }

    private readonly RoleStore m_store;
    private readonly Dictionary<long, BattleRoom> m_rooms = new Dictionary<long, BattleRoom>();
    private readonly Dictionary<long, BattleRoom> m_roomOfRole = new Dictionary<long, BattleRoom>();
    private readonly Dictionary<Session, Member> m_members = new Dictionary<Session, Member>();
    private readonly Random m_rand = new Random();
    private long m_nextRoomId = 1;

    public int Port;
    /// <summary>Length of the matches that start from now on, in seconds; 0 takes cfg.Consts.XianshiTime.</summary>
    public int Seconds;

    public BattleServer(RoleStore store)
    {
        m_store = store;
        foreach (var msg in online.AllBsMsgs.All)
            addMessageType(msg);
        int.TryParse(Environment.GetEnvironmentVariable("GAME_BATTLE_SECONDS"), out Seconds);
    }

    public int Listen(int port)
    {
        Port = CreateServerSession("127.0.0.1", port);
        return Port;
    }

    /// <summary>
    /// The room the role plays in: the one it is still in, else the newest open room of the type
    /// (fewer than 10 players, not started or more than half its time left), else a new one.
    /// </summary>
    public BattleRoom Join(Role role, int battleType)
    {
        lock (m_rooms)
        {
            BattleRoom room;
            if (m_roomOfRole.TryGetValue(role.Id, out room)) return room;
            foreach (var one in m_rooms.Values)
            {
                if (one.BattleType == battleType && one.RoleIds.Count < BattleRoom.MaxPlayers
                    && (!one.Started || one.TimeLeft * 2 > Length() * 1000))
                    room = one;
            }
            if (room == null)
            {
                long key = ((long)m_rand.Next() << 32) | (uint)m_rand.Next();
                room = new BattleRoom(m_nextRoomId++, battleType, key, m_rand.Next(), BattleService.Robots(), Length, OnEnd);
                m_rooms.Add(room.Id, room);
            }
            room.RoleIds.Add(role.Id);
            m_roomOfRole[role.Id] = room;
            return room;
        }
    }

    private int Length()
    {
        return Seconds > 0 ? Seconds : cfg.Consts.XianshiTime;
    }

    /// <summary>The room the role plays in while it runs, or null.</summary>
    public BattleRoom RoomOf(long roleId)
    {
        lock (m_rooms)
        {
            BattleRoom room;
            m_roomOfRole.TryGetValue(roleId, out room);
            return room;
        }
    }

    /// <summary>The rooms running or waiting for their players, for the watch lists.</summary>
    public List<BattleRoom> Running()
    {
        lock (m_rooms)
        {
            return new List<BattleRoom>(m_rooms.Values);
        }
    }

    private void OnEnd(BattleRoom room)
    {
        lock (m_rooms)
        {
            m_rooms.Remove(room.Id);
            foreach (long id in room.RoleIds)
                m_roomOfRole.Remove(id);
        }
    }

    protected override void OnAddSession(Session session)
    {
    }

    protected override void OnDelSession(Session session)
    {
        Member member;
        lock (m_members)
        {
            if (!m_members.TryGetValue(session, out member)) return;
            m_members.Remove(session);
        }
        member.Room.Leave(session, member.Watch);
    }

    public override void dispatchMessage(Session session, Message msg)
    {
        if (msg is Ping)
        {
            var pang = new Pang();
            pang.time = ((Ping)msg).time;
            session.Send(pang);
            return;
        }
        if (msg is CEnterRoom)
        {
            Enter(session, (CEnterRoom)msg);
            return;
        }

        Member member;
        lock (m_members)
        {
            m_members.TryGetValue(session, out member);
        }
        if (member == null) return;
        var room = member.Room;
        if (msg is CMove)
            room.Move(member.RoleId, ((CMove)msg).dir);
        else if (msg is CPlayerOperation)
        {
            var op = new Operation();
            op.roleId = member.RoleId;
            op.opType = ((CPlayerOperation)msg).opType;
            room.Script(Operation.ID, op);
        }
        else if (msg is CPlayerRebirth)
        {
            var rebirth = new Rebirth();
            rebirth.roleId = member.RoleId;
            room.Script(Rebirth.ID, rebirth);
        }
        else if (msg is CChangePhoto)
        {
            var photo = new ChangePhoto();
            photo.photoIndex = ((CChangePhoto)msg).photoIndex;
            photo.roleId = member.RoleId;
            room.Script(ChangePhoto.ID, photo);
        }
        else if (msg is CPlayerSpeakId)
            room.Speak(member.RoleId, ((CPlayerSpeakId)msg).speakId);
        else if (msg is CRequestTickData)
            room.Resend(session, ((CRequestTickData)msg).tickSerial);
        else if (msg is CBattleEndData && !member.Watch && !member.Reported)
        {
            member.Reported = true;
            var role = m_store.Get(member.RoleId);
            if (role != null) BattleService.Reward(role, room.Id, ((CBattleEndData)msg).records);
        }
    }

    private void Enter(Session session, CEnterRoom msg)
    {
        BattleRoom room;
        lock (m_rooms)
        {
            m_rooms.TryGetValue(msg.roomId, out room);
        }
        var role = m_store.Get(msg.roleId);
        int code = room == null || role == null ? SEnterRoomError.RoomNotExist
            : msg.randCode != room.SecretKey ? SEnterRoomError.RandCodeWrong : 0;
        if (code != 0)
        {
            var error = new SEnterRoomError();
            error.code = code;
            session.Send(error);
            return;
        }

        lock (m_members)
        {
            var member = new Member();
            member.Room = room;
            member.RoleId = role.Id;
            member.Watch = msg.isWatchRole;
            m_members[session] = member;
        }
        room.Enter(session, msg.isWatchRole ? null : BattleService.Info(role));
    }
}
