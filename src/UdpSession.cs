/*
 * The UDP side of a battle connection. Each datagram holds exactly one frame in the TCP layout
 * (int type, int body length, body). Received frames are decoded and dispatched by the owning
 * manager with a null session, under the same lock as its TCP frames. The socket ignores
 * "unreachable" errors, because the server may never answer on UDP; the client then stays on TCP.
 * It never raises OnAddSession or OnDelSession.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Share;

public class UdpSession
{
    private readonly long mSessionId;
    private readonly Net.Manager mManager;
    private UdpClient mClient;
    private volatile bool mClosed;

    public UdpSession(long sessionId, Net.Manager manager)
    {
        mSessionId = sessionId;
        mManager = manager;
    }

    public long SessionId
    {
        get { return mSessionId; }
    }

    public void Connect(string host, int port)
    {
        mClient = new UdpClient();
        mClient.Connect(host, port);
        var thread = new Thread(ReceiveLoop);
        thread.IsBackground = true;
        thread.Start();
    }

    public void Send(Net.Message msg)
    {
        byte[] frame = Net.Session.Pack(msg);
        lock (this)
        {
            if (mClosed || mClient == null) return;
            try
            {
                mClient.Send(frame, frame.Length);
            }
            catch (SocketException)
            {
                // Nobody listens on that port yet; the datagram is lost like any other.
            }
        }
    }

    public void Close()
    {
        lock (this)
        {
            if (mClosed) return;
            mClosed = true;
            if (mClient != null) mClient.Close();
        }
    }

    private void ReceiveLoop()
    {
        var from = new IPEndPoint(IPAddress.Any, 0);
        while (!mClosed)
        {
            byte[] data;
            try
            {
                data = mClient.Receive(ref from);
            }
            catch (SocketException)
            {
                // ICMP "port unreachable" from an earlier send surfaces here; keep listening.
                continue;
            }
            catch (ObjectDisposedException)
            {
                break;
            }

            try
            {
                var frame = new Octets(data, data.Length);
                int type = frame.pop_int();
                mManager.Receive(null, type, frame.pop_octets(new Octets()));
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError("[online]bad udp frame: " + ex.Message);
            }
        }
    }
}
