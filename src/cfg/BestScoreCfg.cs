/*
 * Reads the rank table from a binary buffer into a dictionary keyed by id and a list kept in
 * buffer order. Load fills both static collections, and Get, GetAll and GetAllList only read them,
 * so Load must run first.
 */
using System.Collections.Generic;
using Share;

namespace cfg
{
    /// <summary>
    /// 排行榜id配置
    /// </summary>
    public class BestScoreCfg
    {
        public const string Path = "cfg.BestScoreCfg.oc";

        private static Dictionary<int, BestScoreCfg> all = null; // id为key
        private static List<BestScoreCfg> allList;           // list
        public int id;
        /// <summary>
        /// 排行对应的超出前x名可以抢占
        /// </summary>
        public int rank;

       /// <summary>
       /// Pops id and then rank. This order must match the record layout, or every later record is
       /// misread.
       /// </summary>
       public BestScoreCfg(Octets oc)
        {
              id = oc.pop_int();
              rank = oc.pop_int();
        }

        public static void Load(byte[] bytes)
        {
           Octets oc = new Octets(bytes,bytes.Length);
           all = new Dictionary<int, BestScoreCfg>();
           allList = new List<BestScoreCfg>();

           // Records are read until the buffer is empty. A duplicate id makes Dictionary.Add throw
           // and ends the load.
           while (!oc.is_empty()) {
               BestScoreCfg temp = new BestScoreCfg(oc);
               all.Add(temp.id, temp);
               allList.Add(temp);
           }
        }

        public static BestScoreCfg Get(int key)
        {
           BestScoreCfg ret=null;
           all.TryGetValue(key, out ret);
           return ret;
        }

        public static Dictionary<int, BestScoreCfg> GetAll()
        {
            return all;
        }

        public static List<BestScoreCfg> GetAllList()
        {
            return allList;
        }


    }
}
