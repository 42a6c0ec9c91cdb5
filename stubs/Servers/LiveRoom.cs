// Stand-in servers: a room the stand-in battle server is running, as the game server's watch
// replies (WatchService) list and enter it.
using System.Collections.Generic;

public class LiveRoom
{
    public long RoomId;
    /// <summary>The battle type asked in CClickBattle (1 solo).</summary>
    public int BattleType;
    /// <summary>The battle server's TCP port on 127.0.0.1.</summary>
    public int Port;
    /// <summary>The key a watcher's CEnterRoom{isWatchRole} must carry as randCode.</summary>
    public long SecretKey;
    /// <summary>The roles playing in the room (robots not included).</summary>
    public List<long> RoleIds = new List<long>();
    public int Watchers;
}
