// Stand-in servers' side of the game's Net.Manager: listening for the clients' connections.
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Net;

public abstract class ServerManager : Manager
{
    /// <summary>
    /// Accepts connections on host:port (0 = any free port) and opens a session for each; returns
    /// the port bound.
    /// </summary>
    protected int CreateServerSession(string host, int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Parse(host), port);
        listener.Start();
        Thread thread = new Thread(() =>
        {
            while (true)
            {
                StartSession(listener.AcceptTcpClient());
            }
        });
        thread.IsBackground = true;
        thread.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }
}
