/*
 * Loads province-level regions, each an int id and a string name, from a packed binary buffer into
 * static collections: a dictionary for lookup by id and a list in file order. Load must be called
 * first, since Get dereferences the dictionary.
 */
using System.Collections.Generic;

namespace cfg {

    /// <summary>
    /// 省级
    /// </summary>
    public class Area_ProvinceCfg
    {
        public const string Path = "cfg.Area_ProvinceCfg.oc";

        static private Dictionary<int ,Area_ProvinceCfg> all = null;

        static private List<Area_ProvinceCfg> allList;

        /// <summary>
        /// 省级ID
        /// </summary>
        public int id;

        /// <summary>
        /// 名字
        /// </summary>
        public string name;
        public Area_ProvinceCfg(Share.Octets oc)
        {
            // The id and name pops must match the stored field order exactly.
            id = oc.pop_int();
            
            name = oc.pop_string();
            
        }


        static public void	Load(byte[] bytes)
        {
            Share.Octets oc = new Share.Octets(bytes, bytes.Length);
            all = new Dictionary<int, Area_ProvinceCfg>();
            allList = new List<Area_ProvinceCfg>();
            while(!oc.is_empty())
            {
                Area_ProvinceCfg i = new Area_ProvinceCfg(oc);
                // Add throws if two records share an id.
                all.Add(i.id, i);
                allList.Add(i);
            }
        }

        static public Area_ProvinceCfg Get(int key) {
            Area_ProvinceCfg res = null;
            all.TryGetValue(key, out res);
            return res;
        }

        static public Dictionary<int, Area_ProvinceCfg> GetAll() {
            // Returns the live dictionary itself, so any change a caller makes affects every later
            // Get.
            return all;
        }

        static public List<Area_ProvinceCfg> GetAllList() {
            return allList;
        }
    }
}
