/*
 * Loads the item-drop table into an id lookup and an ordered list. Each record carries a
 * variable-length list of DropInfo entries. The record constructor and DropInfo share one reader,
 * so the count read first decides how many four-int entries come before the next record begins.
 */
using System.Collections.Generic;
using Share;

namespace cfg
{
    public class DropDetailInfo
    {
        public int dropDetailId;
        /// <summary>
        /// 掉落概率(万分比)
        /// </summary>
        public int probability;

        /// <summary>
        /// Reads two ints from a reader supplied by its caller and keeps no static state.
        /// </summary>
        public DropDetailInfo(Octets oc)
        {
            dropDetailId = oc.pop_int();
            probability = oc.pop_int();
        }
    }


    /// <summary>
    /// 单个Item的掉落配置(组合)
    /// </summary>
    public class DropItemDetailCfg
    {
        public const string Path = "cfg.DropItemDetailCfg.oc";

        private static Dictionary<int, DropItemDetailCfg> all = null;  // id为key
        private static List<DropItemDetailCfg> allList;               // list
        public int id;
        /// <summary>
        /// The list is created at declaration so it exists before the constructor adds to it.
        /// </summary>
        public List<DropInfo> subItems = new List<DropInfo>();
        /// <summary>
        /// 开始读取，子类会被循环调用
        /// </summary>
        /// <param name="oc"></param>
        public DropItemDetailCfg(Octets oc)
        {
            id = oc.pop_int();
            // For example, a record with id 7 and a count of 2 spans 2 + 2×4 = 10 ints. A count of
            // zero or less leaves subItems empty, because the loop body never runs.
            int simpleItemCount = oc.pop_int();
            for (int i = 0; i < simpleItemCount; i++)
            {
                DropInfo tempInfo = new DropInfo(oc);
                subItems.Add(tempInfo);
            }
        }

        public static void Load(byte[] bytes)
        {
            Octets oc = new Octets(bytes, bytes.Length);
            all = new Dictionary<int, DropItemDetailCfg>();
            allList = new List<DropItemDetailCfg>();

            while (!oc.is_empty())
            {
                DropItemDetailCfg temp = new DropItemDetailCfg(oc);
                all.Add(temp.id, temp);
                allList.Add(temp);
            }
        }

        public static DropItemDetailCfg Get(int key)
        {
            DropItemDetailCfg ret = null;
            all.TryGetValue(key, out ret);
            return ret;
        }

        public static Dictionary<int, DropItemDetailCfg> GetAll()
        {
            return all;
        }

        public static List<DropItemDetailCfg> GetAllList()
        {
            return allList;
        }
    }
}
