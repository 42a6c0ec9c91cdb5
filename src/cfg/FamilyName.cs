/*
 * Loads the surname table, one id and one surname per record, into an id lookup and an ordered
 * list. A caller can index GetAllList to choose among all surnames without knowing their ids.
 */
using System.Collections.Generic;
using Share;

namespace cfg
{
    public class FamilyName
    {
        public const string Path = "cfg.FamilyName.oc";

        private static Dictionary<int, FamilyName> all = null; // id为key
        private static List<FamilyName> allList;           // list
        public int id;
        /// <summary>
        /// 姓
        /// </summary>
        public string familyName;

       public FamilyName(Octets oc)
        {
              id = oc.pop_int();
              familyName = oc.pop_string();
        }

        /// <summary>
        /// Get, GetAll and GetAllList depend on this method having run, because all and allList are
        /// null until then. Each call discards the previous collections.
        /// </summary>
        public static void Load(byte[] bytes)
        {
           Octets oc = new Octets(bytes,bytes.Length);
           all = new Dictionary<int, FamilyName>();
           allList = new List<FamilyName>();

           while (!oc.is_empty()) {
               FamilyName temp = new FamilyName(oc);
               all.Add(temp.id, temp);
               allList.Add(temp);
           }
        }

        public static FamilyName Get(int key)
        {
           FamilyName ret=null;
           all.TryGetValue(key, out ret);
           return ret;
        }

        public static Dictionary<int, FamilyName> GetAll()
        {
            return all;
        }

        public static List<FamilyName> GetAllList()
        {
            return allList;
        }


    }
}
