// Stand-in for the game's servers: starts the stand-in game server (TCP 8002, 9002, 8080) and the
// HTTP server (9000: sign-in, resource files, feedback, photos, reverse geocoding) on 127.0.0.1
// and runs until killed. See Servers.StartAll.
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        Servers.StartAll();
        Thread.Sleep(Timeout.Infinite);
    }
}
