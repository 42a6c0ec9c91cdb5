/*
 * Loads the card reward table, one id and one award per record, into a dictionary by id and a list
 * in buffer order. Get, GetAll and GetAllList read whatever the last Load stored.
 */
using System.Collections.Generic;
using Share;

namespace cfg
{
    /// <summary>
    /// VIP卡奖励
    /// </summary>
    public class CardAwardCfg
    {
        public const string Path = "cfg.CardAwardCfg.oc";

        private static Dictionary<int, CardAwardCfg> all = null; // id为key
        private static List<CardAwardCfg> allList;           // list
        public int id;
        /// <summary>
        /// VIP每日奖励
        /// </summary>
        public int award;

       public CardAwardCfg(Octets oc)
        {
              id = oc.pop_int();
              award = oc.pop_int();
        }

        public static void Load(byte[] bytes)
        {
           Octets oc = new Octets(bytes,bytes.Length);
           all = new Dictionary<int, CardAwardCfg>();
           allList = new List<CardAwardCfg>();

           // Reading stops only when the buffer is empty. An empty buffer therefore yields empty
           // collections, not null ones.
           while (!oc.is_empty()) {
               CardAwardCfg temp = new CardAwardCfg(oc);
               all.Add(temp.id, temp);
               allList.Add(temp);
           }
        }

        public static CardAwardCfg Get(int key)
        {
           CardAwardCfg ret=null;
           all.TryGetValue(key, out ret);
           return ret;
        }

        public static Dictionary<int, CardAwardCfg> GetAll()
        {
            return all;
        }

        /// <summary>
        /// Returns the stored list itself, so any change a caller makes is seen by every later
        /// reader.
        /// </summary>
        public static List<CardAwardCfg> GetAllList()
        {
            return allList;
        }


    }
}
