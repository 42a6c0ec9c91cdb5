/*
 * Loads county-level regions from a packed binary buffer, one record at a time, into a dictionary
 * keyed by id and a list that keeps file order. Both are static, so every caller shares them and a
 * second Load replaces them. Each record carries a parentId read after the name.
 */
using System.Collections.Generic;

namespace cfg {

    /// <summary>
    /// 县级
    /// </summary>
    public class Area_CountyCfg
    {
        public const string Path = "cfg.Area_CountyCfg.oc";

        static private Dictionary<int ,Area_CountyCfg> all = null;

        static private List<Area_CountyCfg> allList;

        /// <summary>
        /// 县级ID
        /// </summary>
        public int id;

        /// <summary>
        /// 名字
        /// </summary>
        public string name;

        /// <summary>
        /// 父级ID
        /// </summary>
        public int parentId;
        public Area_CountyCfg(Share.Octets oc)
        {
            id = oc.pop_int();
            
            name = oc.pop_string();
            
            // parentId is read last. A buffer written in another field order would shift every
            // following record.
            parentId = oc.pop_int();
            
        }


        static public void	Load(byte[] bytes)
        {
            Share.Octets oc = new Share.Octets(bytes, bytes.Length);
            all = new Dictionary<int, Area_CountyCfg>();
            allList = new List<Area_CountyCfg>();
            while(!oc.is_empty())
            {
                Area_CountyCfg i = new Area_CountyCfg(oc);
                // Dictionary.Add rejects a repeated id with an exception, so ids in the file must
                // be unique.
                all.Add(i.id, i);
                allList.Add(i);
            }
        }

        static public Area_CountyCfg Get(int key) {
            Area_CountyCfg res = null;
            // TryGetValue leaves res null when the key is absent, so a miss returns null.
            all.TryGetValue(key, out res);
            return res;
        }

        static public Dictionary<int, Area_CountyCfg> GetAll() {
            return all;
        }

        static public List<Area_CountyCfg> GetAllList() {
            return allList;
        }
    }
}
