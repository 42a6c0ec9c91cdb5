// Stand-in for the game's servers: the one entry that starts them all in this process, and the
// folders and settings they share. Environment: GAME_RES_DIR (resource server folder, default the
// repo's StreamingAssets), GAME_SERVER_DATA (where feedback and photos are kept, default
// <repo>/.persistent/servers), GAME_GM_ROLES (comma-separated accounts or role ids with the GM flag).
using System;
using System.Collections.Generic;
using System.IO;

public static class Servers
{
    public static readonly RoleStore Roles = new RoleStore();
    public static GameServer Game;
    public static HttpServer Http;
    /// <summary>Game server ports actually bound, in the order asked.</summary>
    public static int[] GamePorts;
    public static int HttpPort;

    /// <summary>
    /// Starts the game server on gamePorts (default 8002, 9002 and 8080, the ports LoginPanel
    /// names) and the HTTP server on httpPort, all on 127.0.0.1; a port of 0 takes a free one. A
    /// second call does nothing.
    /// </summary>
    public static void StartAll(int[] gamePorts = null, int httpPort = 9000)
    {
        lock (Roles)
        {
            if (Game != null) return;
            Game = new GameServer(Roles, ReadVersion());
            FriendService.Register(Game); GpsService.Register(Game);
            RoleSpaceService.Register(Game); RankService.Register(Game); WatchService.Register(Game);
            ChatService.Register(Game);
            MailService.Register(Game);
            GmService.Register(Game);
            ShopService.Register(Game);
            BattleService.Register(Game, gamePorts == null ? 7002 : 0);
            WatchService.Rooms = () => BattleService.Bs.Running().ConvertAll(r => new LiveRoom { RoomId = r.Id, BattleType = r.BattleType, Port = BattleService.Bs.Port, SecretKey = r.SecretKey, RoleIds = new List<long>(r.RoleIds), Watchers = r.Watchers });
            Game.LoggedIn += BattleService.LoginConnect;
            GamePorts = Game.Listen(gamePorts ?? new[] { 8002, 9002, 8080 });
            Http = new HttpServer(ResDir, DataDir);
            HttpPort = Http.Start(httpPort);
            Console.WriteLine("[servers] game " + string.Join(",", GamePorts) + ", http " + HttpPort + ", res " + ResDir);
        }
    }

    public static string ResDir
    {
        get { return Environment.GetEnvironmentVariable("GAME_RES_DIR") ?? Path.Combine(RepoRoot, "StreamingAssets"); }
    }

    public static string DataDir
    {
        get { return Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? Path.Combine(RepoRoot, ".persistent", "servers"); }
    }

    /// <summary>The folder that holds Game.sln, above the current directory or this assembly.</summary>
    public static string RepoRoot
    {
        get
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(dir.FullName, "Game.sln")))
                        return dir.FullName;
                }
            }
            return Directory.GetCurrentDirectory();
        }
    }

    /// <summary>
    /// "major.minor" of the resource server's version file, the version a client must log in
    /// with; empty (any version) when there is no such file.
    /// </summary>
    static string ReadVersion()
    {
        string file = HttpServer.VersionFile(ResDir);
        if (file == null) return string.Empty;
        string[] parts = File.ReadAllText(file).Trim().Split('.');
        return parts.Length >= 2 ? parts[0] + "." + parts[1] : string.Empty;
    }
}
