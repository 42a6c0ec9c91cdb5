/*
 * Connects the client to the battle server over TCP, can also bind a UDP channel, and passes
 * everything received to the Unity main thread. Network callbacks on pool threads either queue
 * closures in mFuncs or push messages and decoded BattleFrame objects into mQueue. Update, called
 * each frame, drains both and then advances Battle. SetHost must run before Connect and InitUdp,
 * and Close stops the keep-alive and ping coroutines and drops both sessions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Share;
using UnityEngine;

//Client to BattleServer
public sealed class Client2Bs : Net.Manager {
    /// <summary>
    /// Single shared instance; the constructor is private, so all code goes through Ins.
    /// </summary>
    public static Client2Bs Ins = new Client2Bs();
    public const bool LogDebugSwitch = true;

    private string mHost;
    private int mPort;
    private Net.Session mSession;

    private Coroutine mKeepTcpAlive;
    /// <summary>
    /// Set by OnPang and reset by Ping after each send, so a round with no reply shows 999.
    /// </summary>
    private bool mReceivedPang;
    private Coroutine mPingCoroutine;

    private UdpSession mUdpSession;
    /// <summary>
    /// True only between a successful SUdpBindSession reply and the next Close or bind error; every
    /// UDP send checks it.
    /// </summary>
    private bool mUdpAvailable;

    public int PingValue { get; private set; }
    /// <summary>
    /// When true, a later session drop skips the disconnect hook and the automatic Close.
    /// </summary>
    private bool mIsSelfClosed;

    /// <summary>
    /// Filled from pool threads in dispatchMessage and drained on the main thread in Update; holds
    /// Net.Message or BattleFrame objects.
    /// </summary>
    private readonly MessageQueue<object> mQueue = new MessageQueue<object>();
    private readonly BetterList<Utils.VoidDelegate> mFuncs = new BetterList<Utils.VoidDelegate>();
    /// <summary>
    /// Reused instances returned by CreateMessage, so these message types are never allocated per
    /// packet.
    /// </summary>
    private readonly bs.battle.msg.SCommands mSCommands = new bs.battle.msg.SCommands();
    private readonly bs.online.msg.Pang mPang = new bs.online.msg.Pang();
    private readonly bs.battle.msg.Tick tick = new bs.battle.msg.Tick();
    private readonly bs.online.msg.KeepTcpAlive keepTcpAlive = new bs.online.msg.KeepTcpAlive();

    private readonly bs.online.msg.Ping mPing = new bs.online.msg.Ping();

    private Client2Bs() {
        // Registers every battle server message type with the base manager before any session
        // exists.
        foreach (var msg in online.AllBsMsgs.All) {
            addMessageType(msg);
        }
            
        // 战斗udp协议
        bs.battle.msg.SUdpHello.handler = OnSUdpHello;
        bs.battle.msg.SUdpBindSession.handler = OnSUdpBindSession;
        bs.battle.msg.SUdpBindSessionError.handler = OnSUdpBindSessionError;
    }

    public void Init() {
        
    }

    public void SetHost(string host,int port) {
       this.mHost = host;
       this.mPort = port;
    }

    public string GetHost() {
        return mHost ;
    }

    public int GetPort() {
        return mPort ;
    }

    public void Connect() {
        Debug.Log("[online]Connect Bs " + mHost + ":" + mPort);
        // Without a host nothing happens, so SetHost must run first.
        if (string.IsNullOrEmpty(mHost)) return;
        
        // Cleared so that a drop of this new session raises onDisconnectedBs again.
        mIsSelfClosed = false;
        CreateClientSession(mHost, mPort);
    }

    public void InitUdp(long udpSessionId) {
        mUdpSession = new UdpSession(udpSessionId, this);
        mUdpSession.Connect(mHost, mPort);
        // Starts the hello retries; the bind itself completes through OnSUdpHello and then
        // OnSUdpBindSession.
        Utils.StartConroutine(TryUdp());
    }

    public void Close(bool selfClose = false) {
        mUdpAvailable = false;
        mReceivedPang = false;
        mIsSelfClosed = selfClose;
        // Pending messages and frames from the old session are dropped, so Update handles nothing
        // stale after a reconnect.
        mQueue.Clear();

        if (mKeepTcpAlive != null) {
            Utils.StopConroutine(mKeepTcpAlive);
            mKeepTcpAlive = null;
        }

        if (mPingCoroutine != null) {
            Utils.StopConroutine(mPingCoroutine);
            mPingCoroutine = null;
        }

        if (mSession != null) {
            mSession.Close();
            mSession = null;
        }

        if (mUdpSession != null) {
            mUdpSession.Close();
            mUdpSession = null;
        }
    }

    public void Send(Net.Message msg) {
        if (mSession != null) {
            mSession.Send(msg);
        }
    }

    /// <summary>
    /// Falls back to TCP while UDP is unbound, so the message still goes out whenever a TCP session
    /// exists.
    /// </summary>
    public void SendTryUdp(Net.Message msg) {
        if (mUdpAvailable) {
            mUdpSession.Send(msg);
        }
        else {
            Send(msg);
        }
    }

    /// <summary>
    /// The message is dropped when UDP is not bound, so only traffic that may be lost belongs here.
    /// </summary>
    public void SendThroughUdp(Net.Message msg) {
        if (mUdpAvailable) {
            mUdpSession.Send(msg);
        }
    }
    
    public void Update() {
        // Closures queued by pool threads run first, so OnConnected sets mSession before queued
        // messages are drained below.
        if (mFuncs.size > 0) {
            lock (mFuncs) {
                for (int i = 0, imax = mFuncs.size; i < imax; ++i) {
                    var func = mFuncs[i];
                    try {
                        func();
                    }
                    catch (Exception ex) {
                        Debug.LogException(ex);
                    }
                }

                mFuncs.Clear();
            }
        }

        // Drains everything queued so far; anything that is not a Net.Message is passed on as a
        // BattleFrame.
        while (mSession != null) {
            var obj = mQueue.Dequeue();
            if (obj == null) break;
            try {
                var msg = obj as Net.Message;
                if (msg != null) {
                    msg.handle();
                }
                else {
                    Battle.Ins.OnReceiveBattleFrame(obj as BattleFrame);
                }
                
            }
            catch (Exception ex) {
                Debug.LogException(ex);
            }
        }
        
        //battle
        Battle.Ins.Update();
    }

    private void OnConnected(Net.Session session) {
        mSession = session;
        Debug.Log("[online]OnAddBsSession " + mSession.id);
        
        // These guards keep a reconnect from starting duplicate coroutines while the old ones
        // still run.
        if (mKeepTcpAlive == null) {
            mKeepTcpAlive = Utils.StartConroutine(KeepTcpAlive());
        }
        
        if (mPingCoroutine == null) {
            mPingCoroutine = Utils.StartConroutine(Ping());
        }

        if (OnlineEvent.onConnectedBs != null) {
            OnlineEvent.onConnectedBs();
        }
    }

    private void OnDisConnected() {
        Debug.LogError("OnDelBsSession");
        // A disconnect requested through Close(true) ends quietly.
        if (mIsSelfClosed) return;

        if (OnlineEvent.onDisconnectedBs != null) {
            OnlineEvent.onDisconnectedBs();
        }

        Close();
    }

    private void AddMainThreadFunc(Utils.VoidDelegate func) {
        lock (mFuncs) {
            mFuncs.Add(func);
        }
    }

    //ThreadPool
    protected override void OnAddSession(Net.Session session) {
        //access to the Unity API must be in the main thread
        AddMainThreadFunc(() => { OnConnected(session); });
    }

    //ThreadPool
    protected override void OnDelSession(Net.Session session) {
        //access to the Unity API must be in the main thread
        AddMainThreadFunc(() => {
            // A drop of a session that is no longer current must not touch the current one.
            if (mSession != null && session != mSession) return;
            OnDisConnected();
        });
    }

    /// <summary>
    /// Returns shared instances for these types; SCommands has its command buffer emptied first so
    /// a new frame does not append to the previous one.
    /// </summary>
    public override Net.Message CreateMessage(int type) {
        if (type == mSCommands.getType()) {
            mSCommands.cmds.clear();
            return mSCommands;
        }

        if (type == mPang.getType()) {
            return mPang;
        }

        if (type == keepTcpAlive.getType()) {
            return keepTcpAlive;
        }

        return base.CreateMessage(type);
    }

    //ThreadPool
    public override void dispatchMessage(Net.Session session, Net.Message msg) {
        // Pang is handled here on the pool thread, so it never waits behind the main thread queue.
        if (msg == mPang) {
            OnPang(mPang);
            return;
        }

        if (msg != mSCommands) {
            mQueue.Enqueue(msg);
            return;
        }

        try {
            var battleFrame = Battle.Ins.AllocateBattleFrame();
            
            var frame = mSCommands.cmds;
            // Reads script ids and their payloads until an id of 4, which carries the tick record
            // closing the frame; two scripts followed by 4 give a BattleFrame with two scripts and
            // that tick's serials.
            while (frame.Size > 0) {
                var scriptId = frame.pop_byte();
                if (scriptId == 4) {
                    frame.pop(tick);
                    battleFrame.tickSerial = tick.tickSerial;
                    battleFrame.opSerial = tick.opSerial;
                    break;//end of frame
                }

                var script = Battle.Ins.UnmarshalScript(scriptId, frame);
                battleFrame.scriptIds.Add(scriptId);
                battleFrame.scripts.Add(script);
            }
            // Frames go into the same queue as messages, so Update hands them to Battle in arrival
            // order.
            mQueue.Enqueue(battleFrame);
            
        } catch (Exception e) {
            Debug.LogException(e);
        }
    }

    
    private IEnumerator KeepTcpAlive() {
        while (true) {
            Send(keepTcpAlive);
            // Repeats every ten seconds until Close stops it.
            yield return new WaitForSeconds(10f);
        }
    }
    
    private IEnumerator Ping() {
        while (true) {
            yield return new WaitForSeconds(1f);
            // If no Pang arrived during this one-second wait after the previous send, the ping
            // shows 999.
            if (!mReceivedPang) {
                PingValue = 999;
            }

            //may error
            try {
                if (mSession != null) {
                    // Ticks are 100 ns units, so dividing by 10000 gives milliseconds; OnPang
                    // subtracts the time the Pang carries.
                    mPing.time = (int)(System.DateTime.Now.Ticks / 10000);
                    SendTryUdp(mPing);
                }
            }
            catch (Exception) {
                
            }
            
            mReceivedPang = false;
        }
    }

    private IEnumerator TryUdp() {
        // Sends up to eight hellos half a second apart, about four seconds in all, and stops early
        // once bound or closed.
        for (int tries = 8; tries-- > 0;) {
            if (mUdpSession == null || mUdpAvailable) {
                yield break;
            }
            mUdpSession.Send(new bs.battle.msg.CUdpHello());
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void OnSUdpHello(bs.battle.msg.SUdpHello msg) {
        // The bind request carries the role id, the battle secret code and the UDP session id.
        var request = new bs.battle.msg.CUdpBindSession();
        request.roleId = RoleMgr.Ins.RoleId;
        request.randCode = Battle.Ins.SecretCode;
        request.sessionId = mUdpSession.SessionId;
        mUdpSession.Send(request);
    }

    private void OnSUdpBindSession(bs.battle.msg.SUdpBindSession msg) {
        mUdpAvailable = true;
        Debug.Log("[online]udp available now.");
    }

    private void OnSUdpBindSessionError(bs.battle.msg.SUdpBindSessionError msg) {
        // A failed bind closes the UDP session, so all later traffic stays on TCP.
        mUdpAvailable = false;
        if (mUdpSession != null) {
            mUdpSession.Close();
            mUdpSession = null;
        }

        Debug.LogError("[online]OnSUdpBindSessionError code=" + msg.code);
    }

    private void OnPang(bs.online.msg.Pang msg) {
        // Round trip in milliseconds: a ping sent at 5000 and answered at 5042 gives 42.
        PingValue = (int)(System.DateTime.Now.Ticks / 10000 - msg.time);
        mReceivedPang = true;
    }

    private void LogDebug(string logStr) {
        if (LogDebugSwitch) {
            Debug.Log(logStr);
        }
    }
}
