/*
 * Connects the client to the game server over TCP and runs everything received on the Unity main
 * thread. Pool threads queue closures in mFuncs: the connect, drop and connect-failure callbacks,
 * each received message, and the HttpUtil replies, all in arrival order. Update, called each frame
 * by Main, runs them. A message is handled only while the session that brought it is still the
 * current one, so nothing stale runs after Close or a reconnect. SetHost keeps the port; the
 * connection goes to GameConst.ServerHost, the one setting that points the game at its servers.
 */
using System;
using Share;
using UnityEngine;

//Client to GameServer
public sealed class Client2Gs : Net.Manager {
    /// <summary>
    /// Single shared instance; the constructor is private, so all code goes through Ins.
    /// </summary>
    public static Client2Gs Ins = new Client2Gs();

    /// <summary>
    /// The default server's port (LoginPanel), for a Connect that comes before any SetHost.
    /// </summary>
    private int mPort = 8002;
    private Net.Session mSession;
    /// <summary>
    /// Set by AutoConnect and cleared by Connect, so a failure raises the matching event.
    /// </summary>
    private bool mIsAutoConnect;

    private readonly MessageQueue<Utils.VoidDelegate> mFuncs = new MessageQueue<Utils.VoidDelegate>();

    private Client2Gs() {
        // Registers every game server message type with the base manager before any session
        // exists.
        foreach (var msg in online.AllClientMsgs.All) {
            addMessageType(msg);
        }
    }

    public bool IsSessionExist {
        get { return mSession != null; }
    }

    public void Init() {

    }

    /// <summary>
    /// Only the port is kept: the host is the one of GameConst.ServerHost.
    /// </summary>
    public void SetHost(string host, int port) {
        mPort = port;
    }

    /// <summary>
    /// Drops a live session first, so the new one logs in again (with a newly saved account).
    /// </summary>
    public void Connect() {
        Connect(false);
    }

    /// <summary>
    /// A retry of Connect; a failure raises onAutoConnectGsFailed instead of onConnectGsFailed.
    /// </summary>
    public void AutoConnect() {
        Connect(true);
    }

    private void Connect(bool auto) {
        Close();
        mIsAutoConnect = auto;
        string host = GameConst.ServerHost;
        Debug.Log("[online]Connect Gs " + host + ":" + mPort);
        CreateClientSession(host, mPort);
    }

    public void Close() {
        if (mSession != null) {
            var session = mSession;
            mSession = null;
            // The drop callback still follows and raises onDisconnectedGs.
            session.Close();
        }
    }

    public void Send(Net.Message msg) {
        var session = mSession;
        if (session != null) {
            session.Send(msg);
        }
    }

    public void Update() {
        Utils.VoidDelegate func;
        while ((func = mFuncs.Dequeue()) != null) {
            try {
                func();
            }
            catch (Exception ex) {
                Debug.LogException(ex);
            }
        }
    }

    /// <summary>
    /// Runs func in the next Update on the main thread; callable from any thread.
    /// </summary>
    public void AddMainThreadFunc(Utils.VoidDelegate func) {
        mFuncs.Enqueue(func);
    }

    private void OnConnected(Net.Session session) {
        // Closed before the main thread saw it.
        if (session.IsClosed) return;

        var old = mSession;
        mSession = session;
        if (old != null) {
            old.Close();
        }
        Debug.Log("[online]OnAddGsSession " + session.id);

        if (OnlineEvent.onConnectedGs != null) {
            OnlineEvent.onConnectedGs();
        }
    }

    private void OnDisconnected(Net.Session session) {
        if (mSession == session) {
            mSession = null;
        }
        else if (mSession != null) {
            // An older session replaced by a newer one ends quietly.
            return;
        }
        Debug.Log("[online]OnDelGsSession " + session.id);

        if (OnlineEvent.onDisconnectedGs != null) {
            OnlineEvent.onDisconnectedGs();
        }
    }

    private void OnConnectFailed() {
        var failed = mIsAutoConnect ? OnlineEvent.onAutoConnectGsFailed : OnlineEvent.onConnectGsFailed;
        if (failed != null) {
            failed();
        }
    }

    //ThreadPool
    protected override void OnAddSession(Net.Session session) {
        //access to the Unity API must be in the main thread
        AddMainThreadFunc(() => { OnConnected(session); });
    }

    //ThreadPool
    protected override void OnDelSession(Net.Session session) {
        AddMainThreadFunc(() => { OnDisconnected(session); });
    }

    //ThreadPool
    protected override void OnConnectFailed(string host, int port) {
        AddMainThreadFunc(OnConnectFailed);
    }

    //ThreadPool
    public override void dispatchMessage(Net.Session session, Net.Message msg) {
        AddMainThreadFunc(() => {
            if (session == mSession) {
                msg.handle();
            }
        });
    }
}
