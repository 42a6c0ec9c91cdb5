// Stand-in for the game server's role record: one per account, kept in memory while the servers
// run. Space holds what the client shows of the role (name, head, sex, age, level, area ...); the
// game server builds its replies from these fields and its handlers change them.
using System.Collections.Generic;
using gs.role.msg;
using gs.rolespace.msg;

public class Role
{
    public long Id;
    public string Account;
    public bool IsVisitor;
    public int CreateTime;
    public int Gold;
    public int Diamond;
    public RoleSpaceInfo Space = new RoleSpaceInfo();
    public HashSet<int> HeadIds = new HashSet<int> { 1 };
    public HashSet<int> HeadFrameIds = new HashSet<int> { 1 };
    public GPS Gps = new GPS();
    public int RobotBattleLand;
    public bool OnlyFriendChat;
    /// <summary>Whether the role may use voice (SRoleInfo.openVoice); the server has no ban of its own.</summary>
    public bool OpenVoice = true;
    // shop: flagId -> cfg id, slot -> flagId, fragment id -> count
    public Dictionary<int, int> RoleRes = new Dictionary<int, int>();
    public Dictionary<int, int> RoleSuit = new Dictionary<int, int>();
    public Dictionary<int, int> UseResSuit = new Dictionary<int, int>();
    public Dictionary<int, int> Fragment = new Dictionary<int, int>();
    public int CardPastTime;
    public bool HaveCardAward;
    /// <summary>The game server session the role is logged in on, or null.</summary>
    public Net.Session Session;
    // role space, gifts and boards (RoleSpaceService, RankService)
    /// <summary>Seconds timestamp of the last log-off; 0 when never logged off.</summary>
    public int OfflineTime;
    public Dictionary<int, Interests> InsAll = new Dictionary<int, Interests>();
    /// <summary>The last photo uploaded ("roleId_vision") and its check status (0 approved, 1 checking, 2 rejected).</summary>
    public string NewPhotoVision = string.Empty;
    public int NewPhotoCode;
    /// <summary>gift id -> number received</summary>
    public Dictionary<int, int> Gifts = new Dictionary<int, int>();
    /// <summary>rank type -> day number -> the day's value (charm adds up, the others keep the best)</summary>
    public Dictionary<int, Dictionary<int, int>> RankDays = new Dictionary<int, Dictionary<int, int>>();
    /// <summary>role id -> the photos each took of the other in battles</summary>
    public Dictionary<long, gs.stat.msg.LookPhotoRole> Enemies = new Dictionary<long, gs.stat.msg.LookPhotoRole>();
    /// <summary>Chat messages to the role, oldest first, kept until it acknowledges them (CYetReceiveChat).</summary>
    public List<gs.chat.msg.SReceiveChat> Chats = new List<gs.chat.msg.SReceiveChat>();
    // mail: the role's mails and the last mail id given
    public List<gs.mail.msg.MailInfo> Mails = new List<gs.mail.msg.MailInfo>();
    public int LastMailId;
    // boxes: slot -> BoxCfg id, slot -> unix time its unlock ends (no entry while locked), the box store
    public Dictionary<int, int> Boxes = new Dictionary<int, int>();
    public Dictionary<int, long> BoxUnlockEnd = new Dictionary<int, long>();
    public int BoxStoreLevel = 1;
    public int BoxStoreExp;
    // the card bought last (CardAwardCfg id), the day its award was last taken, the day of the share reward
    public int CardId;
    public System.DateTime CardAwardDay;
    public System.DateTime ShareDay;

    public string Name
    {
        get { return Space.basicInfo.name; }
    }

    // friends: role id -> the follow (its roleInfo is the followed role's own), role id -> time
    // it followed this role, role id -> time blacklisted; fans this role has not seen yet
    public Dictionary<long, gs.friends.msg.CareRoleInfo> Cares = new Dictionary<long, gs.friends.msg.CareRoleInfo>();
    public Dictionary<long, int> Fans = new Dictionary<long, int>();
    public Dictionary<long, int> Blacks = new Dictionary<long, int>();
    public HashSet<long> NewFans = new HashSet<long>();
}
