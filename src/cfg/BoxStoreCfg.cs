/*
 * Loads the chest-level table, where each record holds only an id and the experience needed to
 * level up. Records go into an id lookup and an ordered list, and Load must run before Get.
 */
using System.Collections.Generic;
using Share;

namespace cfg
{
    /// <summary>
    /// 宝箱等级
    /// </summary>
    public class BoxStoreCfg
    {
        public const string Path = "cfg.BoxStoreCfg.oc";

        private static Dictionary<int, BoxStoreCfg> all = null; // id为key
        private static List<BoxStoreCfg> allList;           // list
        public int id;
        /// <summary>
        /// 升级所需经验
        /// </summary>
        public int uplevelNeedExp;

       /// <summary>
       /// Reads id and then uplevelNeedExp, matching the two-int record layout.
       /// </summary>
       public BoxStoreCfg(Octets oc)
        {
              id = oc.pop_int();
              uplevelNeedExp = oc.pop_int();
        }

        public static void Load(byte[] bytes)
        {
           Octets oc = new Octets(bytes,bytes.Length);
           all = new Dictionary<int, BoxStoreCfg>();
           allList = new List<BoxStoreCfg>();

           while (!oc.is_empty()) {
               BoxStoreCfg temp = new BoxStoreCfg(oc);
               all.Add(temp.id, temp);
               allList.Add(temp);
           }
        }

        /// <summary>
        /// Returns null when no level has that id, so callers must check the result before reading
        /// uplevelNeedExp.
        /// </summary>
        public static BoxStoreCfg Get(int key)
        {
           BoxStoreCfg ret=null;
           all.TryGetValue(key, out ret);
           return ret;
        }

        public static Dictionary<int, BoxStoreCfg> GetAll()
        {
            return all;
        }

        public static List<BoxStoreCfg> GetAllList()
        {
            return allList;
        }


    }
}
