/*
 * One TCP connection of a Manager. A frame is int type, int body length, then the body, written
 * with Octets (big-endian). Send serialises the message inside the call, so the caller may change
 * or reuse it right after; sends from several threads never interleave, and after Close they do
 * nothing. A background thread reads frames one by one and hands each to the manager, which
 * decodes and dispatches it before the next is read. The first Close, local or caused by a drop,
 * raises the manager's OnDelSession once.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Share;

namespace Net
{
    public class Session
    {
        private static long s_nextId;

        public readonly long id;

        private readonly Manager m_manager;
        private readonly TcpClient m_client;
        private readonly NetworkStream m_stream;
        private readonly object m_sendLock = new object();
        private volatile bool m_closed;

        internal Session(Manager manager, TcpClient client)
        {
            id = Interlocked.Increment(ref s_nextId);
            m_manager = manager;
            m_client = client;
            m_client.NoDelay = true;
            m_stream = client.GetStream();
        }

        public bool IsClosed
        {
            get { return m_closed; }
        }

        public void Send(Message msg)
        {
            byte[] frame = Pack(msg);
            lock (m_sendLock)
            {
                if (m_closed) return;
                try
                {
                    m_stream.Write(frame, 0, frame.Length);
                }
                catch (Exception)
                {
                    // The read thread sees the same drop and closes the session.
                }
            }
        }

        public void Close()
        {
            lock (m_sendLock)
            {
                if (m_closed) return;
                m_closed = true;
            }
            m_client.Close();
            m_manager.RaiseDelSession(this);
        }

        /// <summary>
        /// type, body length, body: the one frame layout of TCP, also sent alone in a UDP datagram.
        /// </summary>
        internal static byte[] Pack(Message msg)
        {
            Octets frame = new Octets();
            frame.push(msg.getType());
            frame.push(msg.marshal(new Octets()));
            return frame.getBytes();
        }

        internal void StartReceive()
        {
            Thread thread = new Thread(ReceiveLoop);
            thread.IsBackground = true;
            thread.Name = "Session" + id;
            thread.Start();
        }

        private void ReceiveLoop()
        {
            byte[] header = new byte[8];
            try
            {
                while (!m_closed)
                {
                    if (!ReadFully(header, 8)) break;
                    Octets head = new Octets(header, 8);
                    int type = head.pop_int();
                    byte[] body = new byte[head.pop_int()];
                    if (!ReadFully(body, body.Length)) break;
                    if (m_closed) break;
                    m_manager.Receive(this, type, new Octets(body, body.Length));
                }
            }
            catch (Exception)
            {
                // A reset connection or a broken header ends the session like a normal drop.
            }
            Close();
        }

        private bool ReadFully(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = m_stream.Read(buffer, read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }
    }
}
