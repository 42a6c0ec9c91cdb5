/*
 * Defines the building blocks of drop records. DropInfo and FixDrop each read a fixed run of ints
 * from a reader passed in by an enclosing loader. Neither class loads a file or keeps a lookup of
 * its own. DropType holds four int constants, 0 to 3, that can be compared with dropType.
 */
using Share;

namespace cfg
{
    public class DropInfo
    {
        /// <summary>
        /// 掉落类型
        /// </summary>
        public int dropType;
        /// <summary>
        /// 掉落具体物品
        /// </summary>
        public int value;
        /// <summary>
        /// 掉落数量
        /// </summary>
        public int num;
        /// <summary>
        /// 掉落概率(万分比)
        /// </summary>
        public int probability;

        /// <summary>
        /// Consumes four ints from the caller's reader and leaves it positioned at the next value.
        /// </summary>
        public DropInfo(Octets oc)
        {
            dropType = oc.pop_int();
            value = oc.pop_int();
            num = oc.pop_int();
            probability = oc.pop_int();
        }
    }

    public class FixDrop
    {
        /// <summary>
        /// 掉落类型
        /// </summary>
        public int dropType;
        /// <summary>
        /// 掉落物品id
        /// </summary>
        public int id;
        /// <summary>
        /// 掉落数量
        /// </summary>
        public int value;

        public FixDrop(Octets oc)
        {
            dropType = oc.pop_int();
            id = oc.pop_int();
            value = oc.pop_int();
        }
    }


    public sealed class DropType
    {
        public const int Gold = 0;
        public const int Diamond = 1;
        public const int Fragment = 2;
        public const int Item = 3;
    }
}
