/*
 * Reads the zodiac table, pairing each id with a name, into a dictionary for lookup and a list
 * that keeps buffer order. The three getters expose what the latest Load stored.
 */
using System.Collections.Generic;
using Share;

namespace cfg
{
    public class ConstellationCfg
    {
        public const string Path = "cfg.ConstellationCfg.oc";

        private static Dictionary<int, ConstellationCfg> all = null; // id为key
        private static List<ConstellationCfg> allList;           // list
        public int id;
        public string name;

       /// <summary>
       /// Reads id and then name. This constructor advances the shared reader, so each call
       /// consumes exactly one record.
       /// </summary>
       public ConstellationCfg(Octets oc)
        {
              id = oc.pop_int();
              name = oc.pop_string();
        }

        public static void Load(byte[] bytes)
        {
           Octets oc = new Octets(bytes,bytes.Length);
           all = new Dictionary<int, ConstellationCfg>();
           allList = new List<ConstellationCfg>();

           while (!oc.is_empty()) {
               ConstellationCfg temp = new ConstellationCfg(oc);
               // A repeated id makes Add throw and stops the load partway.
               all.Add(temp.id, temp);
               allList.Add(temp);
           }
        }

        public static ConstellationCfg Get(int key)
        {
           ConstellationCfg ret=null;
           all.TryGetValue(key, out ret);
           return ret;
        }

        public static Dictionary<int, ConstellationCfg> GetAll()
        {
            return all;
        }

        public static List<ConstellationCfg> GetAllList()
        {
            return allList;
        }


    }
}
