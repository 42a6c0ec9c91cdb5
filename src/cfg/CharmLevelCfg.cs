/*
 * Loads the charm-level table into an id lookup and a list in buffer order. Each record holds an
 * id and the experience needed to level up. Load must run before any getter.
 */
using System.Collections.Generic;
using Share;

namespace cfg
{
    /// <summary>
    /// 魅力等级
    /// </summary>
    public class CharmLevelCfg
    {
        public const string Path = "cfg.CharmLevelCfg.oc";

        private static Dictionary<int, CharmLevelCfg> all = null; // id为key
        private static List<CharmLevelCfg> allList;           // list
        public int id;
        /// <summary>
        /// 升级所需经验值
        /// </summary>
        public int upLevelExp;

       /// <summary>
       /// The read order, id then upLevelExp, must match the buffer. If the two reads were swapped,
       /// the two values would be exchanged in every record without any error.
       /// </summary>
       public CharmLevelCfg(Octets oc)
        {
              id = oc.pop_int();
              upLevelExp = oc.pop_int();
        }

        public static void Load(byte[] bytes)
        {
           Octets oc = new Octets(bytes,bytes.Length);
           all = new Dictionary<int, CharmLevelCfg>();
           allList = new List<CharmLevelCfg>();

           while (!oc.is_empty()) {
               CharmLevelCfg temp = new CharmLevelCfg(oc);
               all.Add(temp.id, temp);
               allList.Add(temp);
           }
        }

        /// <summary>
        /// An unknown id yields null.
        /// </summary>
        public static CharmLevelCfg Get(int key)
        {
           CharmLevelCfg ret=null;
           all.TryGetValue(key, out ret);
           return ret;
        }

        public static Dictionary<int, CharmLevelCfg> GetAll()
        {
            return all;
        }

        public static List<CharmLevelCfg> GetAllList()
        {
            return allList;
        }


    }
}
