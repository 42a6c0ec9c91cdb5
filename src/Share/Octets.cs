/*
 * A growable byte buffer with a write end and a read cursor. Numbers are big-endian (int 4 bytes,
 * long 8, short 2), byte and bool take one byte each, a string is an int byte count followed by
 * its UTF-8 bytes, and an Octets is an int byte count followed by its unread bytes. A Marshal is
 * written inline by its own marshal. Size counts the bytes not read yet, and every pop throws when
 * fewer bytes are left than it needs, so readers can loop while Size > 0 and catch bad data.
 */
using System;
using System.IO;
using System.Text;

namespace Share
{
    public class Octets
    {
        #region 成员定义

        private byte[] m_buffer;
        /// <summary>
        /// Read cursor; bytes before it are consumed.
        /// </summary>
        private int m_begin;
        /// <summary>
        /// Write end; bytes from m_begin up to here are unread.
        /// </summary>
        private int m_end;

        #endregion

        #region 对外接口

        public Octets()
        {
            m_buffer = new byte[16];
        }

        /// <summary>
        /// Copies bytes[0..length), so the caller may reuse its array; reading starts at 0.
        /// </summary>
        public Octets(byte[] bytes, int length)
        {
            m_buffer = new byte[Math.Max(length, 16)];
            Array.Copy(bytes, m_buffer, length);
            m_end = length;
        }

        public int Size
        {
            get { return m_end - m_begin; }
        }

        public bool is_empty()
        {
            return m_end == m_begin;
        }

        public void clear()
        {
            m_begin = 0;
            m_end = 0;
        }

        /// <summary>
        /// The unread bytes; for a freshly written Octets that is everything pushed.
        /// </summary>
        public byte[] getBytes()
        {
            byte[] bytes = new byte[Size];
            Array.Copy(m_buffer, m_begin, bytes, 0, bytes.Length);
            return bytes;
        }

        public Octets push(int v)
        {
            Reserve(4);
            m_buffer[m_end++] = (byte)(v >> 24);
            m_buffer[m_end++] = (byte)(v >> 16);
            m_buffer[m_end++] = (byte)(v >> 8);
            m_buffer[m_end++] = (byte)v;
            return this;
        }

        public Octets push(long v)
        {
            push((int)(v >> 32));
            return push((int)v);
        }

        public Octets push(short v)
        {
            Reserve(2);
            m_buffer[m_end++] = (byte)(v >> 8);
            m_buffer[m_end++] = (byte)v;
            return this;
        }

        public Octets push(byte v)
        {
            Reserve(1);
            m_buffer[m_end++] = v;
            return this;
        }

        public Octets push(bool v)
        {
            return push((byte)(v ? 1 : 0));
        }

        public Octets push(string v)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(v);
            push(bytes.Length);
            return Append(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Writes the count and the unread bytes of os; os itself is not consumed.
        /// </summary>
        public Octets push(Octets os)
        {
            push(os.Size);
            return Append(os.m_buffer, os.m_begin, os.Size);
        }

        public Octets push(Marshal m)
        {
            return m.marshal(this);
        }

        public int pop_int()
        {
            Need(4);
            int v = (m_buffer[m_begin] << 24) | (m_buffer[m_begin + 1] << 16) | (m_buffer[m_begin + 2] << 8) | m_buffer[m_begin + 3];
            m_begin += 4;
            return v;
        }

        public long pop_long()
        {
            Need(8);
            long high = pop_int();
            return (high << 32) | (uint)pop_int();
        }

        public short pop_short()
        {
            Need(2);
            short v = (short)((m_buffer[m_begin] << 8) | m_buffer[m_begin + 1]);
            m_begin += 2;
            return v;
        }

        public byte pop_byte()
        {
            Need(1);
            return m_buffer[m_begin++];
        }

        public bool pop_bool()
        {
            return pop_byte() != 0;
        }

        public string pop_string()
        {
            int count = PopCount();
            string v = Encoding.UTF8.GetString(m_buffer, m_begin, count);
            m_begin += count;
            return v;
        }

        /// <summary>
        /// Replaces the content of os with one block written by push(Octets).
        /// </summary>
        public Octets pop_octets(Octets os)
        {
            int count = PopCount();
            os.clear();
            os.Append(m_buffer, m_begin, count);
            m_begin += count;
            return os;
        }

        public Octets pop(Marshal m)
        {
            return m.unmarshal(this);
        }

        #endregion

        #region 内部实现

        private int PopCount()
        {
            int count = pop_int();
            if (count < 0)
                throw new EndOfStreamException("Octets: negative length " + count);
            Need(count);
            return count;
        }

        private void Need(int count)
        {
            if (Size < count)
                throw new EndOfStreamException("Octets: need " + count + " bytes, " + Size + " left");
        }

        private Octets Append(byte[] bytes, int offset, int count)
        {
            Reserve(count);
            Array.Copy(bytes, offset, m_buffer, m_end, count);
            m_end += count;
            return this;
        }

        /// <summary>
        /// Makes room for count more bytes, moving the unread part to the front before growing.
        /// </summary>
        private void Reserve(int count)
        {
            if (m_end + count <= m_buffer.Length)
                return;

            int size = Size;
            byte[] buffer = m_buffer;
            if (size + count > m_buffer.Length)
                buffer = new byte[Common.roundUp(size + count)];
            Array.Copy(m_buffer, m_begin, buffer, 0, size);
            m_buffer = buffer;
            m_begin = 0;
            m_end = size;
        }

        #endregion
    }
}
