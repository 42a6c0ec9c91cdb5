/*
 * Provides three unrelated helpers: a FIFO queue whose every operation holds a lock on its inner
 * queue so several threads can share it, 32- and 64-bit MurmurHash2 functions over bytes or
 * strings, and a round-up to a power of two. The hash functions share rightShiftWithoutSign, which
 * gives an unsigned right shift on signed values.
 */
using System.Collections.Generic;
using System.Text;

namespace Share
{
    public class MessageQueue<T>
    {
        #region 成员定义

        /// <summary>
        /// Also serves as the lock object for every member, so enqueue, dequeue, clear and the
        /// emptiness test never interleave.
        /// </summary>
        private readonly Queue<T> m_queue = new Queue<T>();

        #endregion

        #region 对外接口

        public MessageQueue()
        {
        }

        public void Enqueue(T message)
        {
            lock (m_queue)
            {
                m_queue.Enqueue(message);
            }
        }

        /// <summary>
        /// Returns default(T) on an empty queue instead of throwing, so a stored default value such
        /// as null cannot be told apart from emptiness.
        /// </summary>
        public T Dequeue()
        {
            lock (m_queue)
            {
                if (m_queue.Count == 0)
                    return default(T);
                return m_queue.Dequeue();
            }
        }

        public void Clear()
        {
            lock (m_queue)
            {
                m_queue.Clear();
            }
        }

        /// <summary>
        /// A snapshot only: another thread may change the queue right after the lock is released.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                lock (m_queue)
                {
                    return m_queue.Count == 0;
                }
            }
        }

        #endregion
    }

    public sealed class MurmurHash
    {
        #region MurmurHash算法实现

        /// <summary>
        /// Hash a value using seed
        /// </summary>
        /// <param name="data">a array of byte present as a value</param>
        /// <param name="length">length of the value</param>
        /// <param name="seed">the seed given</param>
        /// <returns>hash code</returns>
        public static int hash32(byte[] data, int length, int seed)
        {
            // MurmurHash2 multiplier and shift; the int products rely on wrapping modulo 2^32,
            // C#'s default unchecked behaviour.
            int m = 0x5bd1e995;
            int r = 24;

            int h = seed ^ length;

            int len_4 = length >> 2;

            for (int i = 0; i < len_4; i++)
            {
                int i_4 = i << 2;
                // Builds four bytes little-endian: bytes 01 02 03 04 give k = 0x04030201.
                int k = data[i_4 + 3];
                k = k << 8;
                k = k | (data[i_4 + 2] & 0xff);
                k = k << 8;
                k = k | (data[i_4 + 1] & 0xff);
                k = k << 8;
                k = k | (data[i_4 + 0] & 0xff);
                k *= m;
                // Stands in for an unsigned shift, since >> on a negative int copies the sign bit
                // in.
                k ^= rightShiftWithoutSign(k, r);
                k *= m;
                h *= m;
                h ^= k;
            }

            // avoid calculating modulo
            int len_m = len_4 << 2;
            // left is length mod 4; e.g. length 7 gives one block and left 3, so the ifs fall
            // through and mix bytes 6, 5 and 4 here.
            int left = length - len_m;

            if (left != 0)
            {
                if (left >= 3)
                {
                    h ^= (int)data[len_m + 2] << 16;
                }
                if (left >= 2)
                {
                    h ^= (int)data[len_m + 1] << 8;
                }
                if (left >= 1)
                {
                    h ^= (int)data[len_m];
                }

                h *= m;
            }

            // Final mixing spreads the last bits over the whole result.
            h ^= rightShiftWithoutSign(h, 13);
            h *= m;
            h ^= rightShiftWithoutSign(h, 15);

            return h;
        }

        public static int hash32(byte[] data, int length)
        {
            // A fixed default seed keeps hashes the same across calls and runs.
            return hash32(data, length, unchecked((int)0x9747b28c));
        }

        public static int hash32(string text)
        {
            // Bytes come from Encoding.Default, so the hash of non-ASCII text depends on the
            // runtime's default encoding.
            byte[] bytes = Encoding.Default.GetBytes(text);
            return hash32(bytes, bytes.Length);
        }

        public static int hash32(string text, int from, int length)
        {
            // Substring throws ArgumentOutOfRangeException when from or length fall outside text.
            return hash32(((string)text).Substring(from, length));
        }

        /// <summary>
        /// Hash a value using seed
        /// </summary>
        /// <param name="data">a array of byte present as a value</param>
        /// <param name="length">length of the value</param>
        /// <param name="seed">the seed given</param>
        /// <returns>hash code</returns>
        public static long hash64(byte[] data, int length, int seed)
        {
            long m = unchecked((long)(ulong)0xc6a4a7935bd1e995L);
            int r = 47;

            // seed & 0xffffffffL zero-extends the seed, so a negative int seed adds no sign bits;
            // length*m is a long product.
            long h = (seed & 0xffffffffL) ^ (length * m);

            int len_8 = length >> 3;

            for (int i = 0; i < len_8; i++)
            {
                int i_8 = i << 3;

                // Builds eight bytes little-endian, like the 32-bit loop, and then mixes h with
                // xor before multiply.
                long k = data[i_8 + 7];
                k = k << 8;
                k = k | (data[i_8 + 6] & 0xff);
                k = k << 8;
                k = k | (data[i_8 + 5] & 0xff);
                k = k << 8;
                k = k | (data[i_8 + 4] & 0xff);
                k = k << 8;
                k = k | (data[i_8 + 3] & 0xff);
                k = k << 8;
                k = k | (data[i_8 + 2] & 0xff);
                k = k << 8;
                k = k | (data[i_8 + 1] & 0xff);
                k = k << 8;
                k = k | (data[i_8 + 0] & 0xff);

                k *= m;
                k ^= rightShiftWithoutSign(k, r);
                k *= m;

                h ^= k;
                h *= m;
            }

            // avoid calculating modulo
            int len_m = len_8 << 3;
            // left is 0 to 7 trailing bytes; e.g. length 10 gives one block and bytes 9 and 8
            // mixed here.
            int left = length - len_m;

            if (left != 0)
            {
                if (left >= 7)
                {
                    h ^= ((long)data[len_m + 6]) << 48;
                }
                if (left >= 6)
                {
                    h ^= ((long)data[len_m + 5]) << 40;
                }
                if (left >= 5)
                {
                    h ^= ((long)data[len_m + 4]) << 32;
                }
                if (left >= 4)
                {
                    h ^= ((long)data[len_m + 3]) << 24;
                }
                if (left >= 3)
                {
                    h ^= ((long)data[len_m + 2]) << 16;
                }
                if (left >= 2)
                {
                    h ^= ((long)data[len_m + 1]) << 8;
                }
                if (left >= 1)
                {
                    h ^= (long)data[len_m];
                }

                h *= m;
            }

            // The final mix uses the same shift of 47 twice.
            h ^= rightShiftWithoutSign(h, r);
            h *= m;
            h ^= rightShiftWithoutSign(h, r);

            return h;
        }

        public static long hash64(byte[] data, int length)
        {
            return hash64(data, length, unchecked((int)0xe17a1465));
        }

        public static long hash64(string text)
        {
            byte[] bytes = Encoding.Default.GetBytes(text);
            return hash64(bytes, bytes.Length);
        }

		public static long hash64(string text, int from, int length)
        {
			return hash64(((string)text).Substring(from, length));
        }

        /// <summary>
        /// For negative i, shifts one bit at a time and clears the sign bit each step, e.g. -8
        /// (0xFFFFFFF8) shifted by 1 gives 0x7FFFFFFC; non-negative values use &gt;&gt; directly.
        /// </summary>
        private static int rightShiftWithoutSign(int i, int shift)
        {
            if (i >= 0)
            {
                return i >> shift;
            }

            // Reducing the shift mod 32 matches the count masking of >>, so a shift of 33 acts as
            // 1.
            shift %= 32;

            int t = int.MaxValue;
            for (int s = 0; s < shift; s++)
            {
                i >>= 1;
                i &= t;
            }

            return i;
        }

        private static long rightShiftWithoutSign(long i, int shift)
        {
            if (i >= 0)
            {
                return i >> shift;
            }

            // Same reduction for 64-bit values, so a shift of 65 acts as 1.
            shift %= 64;

            long t = long.MaxValue;
            for (int s = 0; s < shift; s++)
            {
                i >>= 1;
                i &= t;
            }

            return i;
        }

        #endregion
    }


    public class Common
    {
        /// <summary>
        /// round up a integer value to pow(2, n), if value is larger than 2^30, INT32_MAX is returned.
        /// </summary>
        public static int roundUp(int value)
        {
            // The next power above 2^30 would be 2^31, which does not fit in int, so int.MaxValue
            // is returned instead.
            if (value > 1073741824) // 1073741824 = pow(2,30)
            {
                return int.MaxValue;
            }

            // Doubles from 1 until reaching value: 5 goes 1, 2, 4, 8 and returns 8; an exact power
            // such as 16 comes back unchanged, and 0 or a negative value returns 1.
            int i = 1;
            while (i < value)
            {
                i = i << 1;
            }

            return i;
        }

    }


}
