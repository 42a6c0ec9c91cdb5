/*
 * Loads city-level regions from a packed binary buffer into a dictionary keyed by id and a list in
 * file order, both shared statically. Each record is id, name, then parentId. Nothing here checks
 * that the parent entry exists.
 */
using System.Collections.Generic;

namespace cfg {

    /// <summary>
    /// 市级
    /// </summary>
    public class Area_CityCfg
    {
        public const string Path = "cfg.Area_CityCfg.oc";

        static private Dictionary<int ,Area_CityCfg> all = null;

        static private List<Area_CityCfg> allList;

        /// <summary>
        /// 市级ID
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
        public Area_CityCfg(Share.Octets oc)
        {
            id = oc.pop_int();
            
            name = oc.pop_string();
            
            parentId = oc.pop_int();
            
        }


        static public void	Load(byte[] bytes)
        {
            Share.Octets oc = new Share.Octets(bytes, bytes.Length);
            all = new Dictionary<int, Area_CityCfg>();
            allList = new List<Area_CityCfg>();
            // Reads whole records until the buffer is used up. An empty buffer leaves both
            // collections empty but not null.
            while(!oc.is_empty())
            {
                Area_CityCfg i = new Area_CityCfg(oc);
                // A repeated id makes Add throw, leaving the list and dictionary partly filled.
                all.Add(i.id, i);
                allList.Add(i);
            }
        }

        static public Area_CityCfg Get(int key) {
            Area_CityCfg res = null;
            // Gives null for an unknown id. It fails only if Load has never run.
            all.TryGetValue(key, out res);
            return res;
        }

        static public Dictionary<int, Area_CityCfg> GetAll() {
            return all;
        }

        static public List<Area_CityCfg> GetAllList() {
            return allList;
        }
    }
}
