/*
 * Base of the client managers (Client2Gs, Client2Bs). Each instance
 * keeps its own registry of message prototypes keyed by getType, because the game server and
 * battle server codes overlap. For every received frame CreateMessage makes a fresh instance,
 * unmarshal fills it and dispatchMessage passes it on; this runs under one lock per manager, so
 * frames of all its sessions, TCP and UDP, are handled one at a time in arrival order. Sessions
 * open on a pool thread: OnAddSession reports a new one and OnDelSession its end, also after a
 * local Close. Callbacks come on network threads; subclasses move work to the main thread.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Share;
using UnityEngine;

namespace Net
{
    public abstract class Manager
    {
        private readonly Dictionary<int, Message> m_types = new Dictionary<int, Message>();
        private readonly object m_dispatchLock = new object();

        protected Manager()
        {
        }

        protected void addMessageType(Message msg)
        {
            m_types[msg.getType()] = msg;
        }

        /// <summary>
        /// Returns at once; OnAddSession follows on success, OnConnectFailed on failure.
        /// </summary>
        protected void CreateClientSession(string host, int port)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                TcpClient client = new TcpClient();
                try
                {
                    client.Connect(host, port);
                }
                catch (Exception ex)
                {
                    client.Close();
                    Debug.LogWarning("[online]connect " + host + ":" + port + " failed: " + ex.Message);
                    OnConnectFailed(host, port);
                    return;
                }
                StartSession(client);
            });
        }

        protected abstract void OnAddSession(Session session);

        protected abstract void OnDelSession(Session session);

        protected virtual void OnConnectFailed(string host, int port)
        {
        }

        /// <summary>
        /// A new instance of the registered class for each packet, or null for an unknown type.
        /// </summary>
        public virtual Message CreateMessage(int type)
        {
            Message prototype;
            if (!m_types.TryGetValue(type, out prototype))
                return null;
            return (Message)Activator.CreateInstance(prototype.GetType());
        }

        public virtual void dispatchMessage(Session session, Message msg)
        {
            msg.handle();
        }

        /// <summary>
        /// Decodes one frame body and dispatches it; a frame of unknown type or with a broken body
        /// is logged and dropped. session is null for UDP.
        /// </summary>
        protected internal void Receive(Session session, int type, Octets body)
        {
            lock (m_dispatchLock)
            {
                Message msg = CreateMessage(type);
                if (msg == null)
                {
                    Debug.LogWarning("[online]unknown message type " + type);
                    return;
                }

                try
                {
                    msg.unmarshal(body);
                }
                catch (Exception ex)
                {
                    Debug.LogError("[online]bad message " + type + ": " + ex.Message);
                    return;
                }

                try
                {
                    dispatchMessage(session, msg);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }

        internal void RaiseDelSession(Session session)
        {
            OnDelSession(session);
        }

        protected void StartSession(TcpClient client)
        {
            Session session = new Session(this, client);
            OnAddSession(session);
            session.StartReceive();
        }
    }
}
