// Stand-in for the game server (gs): TCP frames and the client's own message classes. Each
// C-message type has one handler in a table (On<T>), so later work adds its replies the same
// way. Handlers run one at a time (the manager's dispatch lock), in arrival order. Here: the login
// sequence (auto login as device, visitor or saved account, binding an account), log off, the
// version check, the KeepLive heartbeat and the reports the client sends after login.
using System;
using System.Collections.Generic;
using System.Threading;
using Net;
using gs.battle.msg;
using gs.friends.msg;
using gs.online.msg;
using gs.role.msg;
using gs.rolespace.msg;
using gs.setting.msg;
using gs.shop.msg;

public class GameServer : ServerManager
{
    private readonly RoleStore m_store;
    private readonly Dictionary<int, Action<Session, Message>> m_handlers = new Dictionary<int, Action<Session, Message>>();
    private readonly Dictionary<Session, Role> m_online = new Dictionary<Session, Role>();
    private readonly KeepLive m_keepLive = new KeepLive();
    private readonly Timer m_keepLiveTimer;

    /// <summary>"major.minor" a client must log in with (SLoginError 5 otherwise); empty accepts any.</summary>
    public string Version;
    /// <summary>Raised after a role's login data is sent, and after it logs off.</summary>
    public event Action<Role> LoggedIn, LoggedOff;
    /// <summary>
    /// Called with the role and whether it is new after the login data, before SLoginFinished:
    /// services add their own login messages here.
    /// </summary>
    public Action<Role, bool> LoginData;

    public GameServer(RoleStore store, string version)
    {
        m_store = store;
        Version = version;
        foreach (var msg in online.AllClientMsgs.All)
            addMessageType(msg);

        On<CAutoLoginRole>(OnAutoLoginRole);
        On<CAutoLoginVisitor>(OnAutoLoginVisitor);
        On<CBoundRole>(OnBoundRole);
        On<CLogoffAcount>((s, m) => Logoff(s));
        // the client's echo of our KeepLive
        On<KeepLive>((s, m) => { });
        On<CRobotQuandiMax>((s, m) =>
        {
            var role = RoleOf(s);
            if (role != null) role.RobotBattleLand = Math.Max(role.RobotBattleLand, m.land);
        });
        On<CUploadGPS>((s, m) =>
        {
            var role = RoleOf(s);
            if (role != null) role.Gps = m.GPS;
        });
        On<CUploadArea>((s, m) =>
        {
            var role = RoleOf(s);
            if (role == null) return;
            role.Space.area.province = m.province;
            role.Space.area.city = m.city;
            role.Space.area.county = m.county;
            role.Space.basicInfo.province = m.province;
            // answered as a change of the role's info, which gives the client its own new area
            s.Send(RoleSpaceService.Info(role));
        });

        m_keepLiveTimer = new Timer(SendKeepLive, null, 10000, 10000);
    }

    /// <summary>Listens on 127.0.0.1 at each port (0 = a free one); returns the ports bound.</summary>
    public int[] Listen(int[] ports)
    {
        var bound = new int[ports.Length];
        for (int i = 0; i < ports.Length; i++)
            bound[i] = CreateServerSession("127.0.0.1", ports[i]);
        return bound;
    }

    /// <summary>Sets the reply to one C-message type, replacing any earlier one.</summary>
    public void On<T>(Action<Session, T> handler) where T : Message, new()
    {
        m_handlers[new T().getType()] = (s, m) => handler(s, (T)m);
    }

    public Role RoleOf(Session session)
    {
        lock (m_online)
        {
            Role role;
            m_online.TryGetValue(session, out role);
            return role;
        }
    }

    /// <summary>Sends msg to the role when it is logged in.</summary>
    public void Send(Role role, Message msg)
    {
        var session = role.Session;
        if (session != null) session.Send(msg);
    }

    protected override void OnAddSession(Session session)
    {
    }

    protected override void OnDelSession(Session session)
    {
        Logoff(session);
    }

    public override void dispatchMessage(Session session, Message msg)
    {
        Action<Session, Message> handler;
        if (m_handlers.TryGetValue(msg.getType(), out handler))
            handler(session, msg);
        else
            Console.WriteLine("[gs] no reply for " + msg.GetType().Name);
    }

    void OnAutoLoginRole(Session s, CAutoLoginRole m)
    {
        if (!CheckVersion(s, m.version)) return;
        var role = m_store.Find(m.account);
        bool isNew = role == null;
        if (isNew) role = m_store.Create(m.account, m.name, false);
        Login(s, role, isNew);
    }

    void OnAutoLoginVisitor(Session s, CAutoLoginVisitor m)
    {
        if (!CheckVersion(s, m.version)) return;
        string account = "visitor_" + m.phoneID;
        var role = m_store.Find(account);
        bool isNew = role == null;
        if (isNew) role = m_store.Create(account, string.Empty, true);
        Login(s, role, isNew);
    }

    /// <summary>
    /// Binds on a logged-in session. A visitor's role takes the new account. Otherwise the session
    /// switches to the account's role (made when new, named after the account) and gets its login
    /// data, so the client shows that account.
    /// </summary>
    void OnBoundRole(Session s, CBoundRole m)
    {
        var current = RoleOf(s);
        if (current == null) return;
        var role = m_store.Find(m.account);
        var reply = new SBoundRole();
        reply.code = SBoundRole.SUCCESS;
        reply.account = m.account;
        reply.sessionKey = m.sessionKey;
        if (role == null && current.IsVisitor)
        {
            m_store.Bind(current, m.account);
            if (!string.IsNullOrEmpty(m.name)) current.Space.basicInfo.name = m.name;
            reply.name = current.Name;
            s.Send(reply);
            return;
        }

        bool isNew = role == null;
        if (isNew) role = m_store.Create(m.account, string.IsNullOrEmpty(m.name) ? m.account : m.name, false);
        reply.name = role.Name;
        s.Send(reply);
        if (role != current) Login(s, role, isNew);
    }

    bool CheckVersion(Session s, string version)
    {
        if (string.IsNullOrEmpty(Version) || version == Version) return true;
        var error = new SLoginError();
        error.code = SLoginError.VERSION_error;
        s.Send(error);
        return false;
    }

    /// <summary>Ties the session to the role and sends the login data, in the order the client expects.</summary>
    void Login(Session s, Role role, bool isNew)
    {
        lock (m_online)
        {
            Role previous;
            if (m_online.TryGetValue(s, out previous) && previous.Session == s) previous.Session = null;
            if (role.Session != null) m_online.Remove(role.Session);
            m_online[s] = role;
            role.Session = s;
        }

        var info = new SRoleInfo();
        info.basicInfo = role.Space.basicInfo;
        info.age = role.Space.age;
        info.haveHeadIds = role.HeadIds;
        info.haveHeadFrameIds = role.HeadFrameIds;
        info.diamond = role.Diamond;
        info.gold = role.Gold;
        info.isVisitor = role.IsVisitor;
        info.account = role.Account;
        info.isGM = m_store.IsGm(role);
        info.openVoice = role.OpenVoice;
        info.totalBattleNum = role.Space.totalBattleNum;
        info.rankFirst = role.Space.rank_first_num;
        info.rankSecond = role.Space.rank_second_num;
        info.rankThird = role.Space.rank_third_num;
        info.robotBattleLand = role.RobotBattleLand;
        s.Send(info);

        var server = new SRoleServerInfo();
        server.serverId = 1;
        server.createTime = role.CreateTime;
        s.Send(server);
        var create = new SIsCreateRole();
        create.isNewRole = isNew;
        s.Send(create);

        var space = new SMyRoleSpace();
        space.info = role.Space;
        space.insAll = role.InsAll;
        space.new_photo_vision = role.NewPhotoVision;
        space.new_photo_code = role.NewPhotoCode;
        s.Send(space);

        var shop = new SShopInfo();
        shop.cardPastTime = role.CardPastTime;
        shop.haveCardAward = role.HaveCardAward;
        shop.roleRes = role.RoleRes;
        shop.roleSuit = role.RoleSuit;
        shop.useResSuit = role.UseResSuit;
        shop.fragment = role.Fragment;
        s.Send(shop);

        s.Send(FriendService.Info(role));
        var setting = new SSetingInfo();
        setting.onlyFriendChat = role.OnlyFriendChat;
        s.Send(setting);
        if (LoginData != null) LoginData(role, isNew);
        s.Send(new SLoginFinished());
        if (LoggedIn != null) LoggedIn(role);
    }

    void Logoff(Session s)
    {
        Role role;
        lock (m_online)
        {
            if (!m_online.TryGetValue(s, out role)) return;
            m_online.Remove(s);
            if (role.Session == s) role.Session = null;
        }
        if (LoggedOff != null) LoggedOff(role);
    }

    void SendKeepLive(object state)
    {
        List<Session> sessions;
        lock (m_online)
        {
            sessions = new List<Session>(m_online.Keys);
        }
        foreach (var session in sessions)
            session.Send(m_keepLive);
    }
}
