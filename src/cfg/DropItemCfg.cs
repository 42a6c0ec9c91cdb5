/*
 * Defines the building blocks of drop records. DropInfo and FixDrop each read a fixed run of ints
 * from a reader passed in by an enclosing loader. Neither class loads a file or keeps a lookup of
 * its own. DropType holds four int constants, 0 to 3, that can be compared with dropType.
 * DropItemCfg loads the drop table, whose records list FixDrop and DropDetailInfo entries.
 */
using System.Collections.Generic;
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


    /// <summary>
    /// 掉落配置(固定掉落 + 按概率抽取的组合掉落)
    /// </summary>
    public class DropItemCfg
    {
        public const string Path = "cfg.DropItemCfg.oc";

        private static Dictionary<int, DropItemCfg> all = null;  // id为key
        private static List<DropItemCfg> allList;               // list
        public int id;
        /// <summary>
        /// 固定掉落
        /// </summary>
        public List<FixDrop> fixDrops = new List<FixDrop>();
        /// <summary>
        /// 组合掉落(DropItemDetailCfg的id及其概率)
        /// </summary>
        public List<DropDetailInfo> dropDetails = new List<DropDetailInfo>();

        /// <summary>
        /// Reads the id, then a count and that many FixDrop entries, then a count and that many
        /// DropDetailInfo entries.
        /// </summary>
        public DropItemCfg(Octets oc)
        {
            id = oc.pop_int();
            for (int size = oc.pop_int(); size > 0; size--)
            {
                fixDrops.Add(new FixDrop(oc));
            }
            for (int size = oc.pop_int(); size > 0; size--)
            {
                dropDetails.Add(new DropDetailInfo(oc));
            }
        }

        public static void Load(byte[] bytes)
        {
            Octets oc = new Octets(bytes, bytes.Length);
            all = new Dictionary<int, DropItemCfg>();
            allList = new List<DropItemCfg>();

            while (!oc.is_empty())
            {
                DropItemCfg temp = new DropItemCfg(oc);
                all.Add(temp.id, temp);
                allList.Add(temp);
            }
        }

        public static DropItemCfg Get(int key)
        {
            DropItemCfg ret = null;
            all.TryGetValue(key, out ret);
            return ret;
        }

        public static Dictionary<int, DropItemCfg> GetAll()
        {
            return all;
        }

        public static List<DropItemCfg> GetAllList()
        {
            return allList;
        }
    }
}
