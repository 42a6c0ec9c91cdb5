/*
 * Reads battle levels, each with id, name, star cap and icon, from a packed binary buffer into a
 * static dictionary by id and a list in file order. Get, GetAll and GetAllList read what the last
 * Load stored, and Get throws if Load never ran.
 */
using System.Collections.Generic;

namespace cfg {

    /// <summary>
    /// 战斗等级
    /// </summary>
    public class BattleLevelCfg
    {
        public const string Path = "cfg.BattleLevelCfg.oc";

        static private Dictionary<int ,BattleLevelCfg> all = null;

        static private List<BattleLevelCfg> allList;

        /// <summary>
        /// ID
        /// </summary>
        public int id;

        /// <summary>
        /// 名字
        /// </summary>
        public string name;

        /// <summary>
        /// 最大星级
        /// </summary>
        public int starMax;

        /// <summary>
        /// 图标
        /// </summary>
        public string icon;
        public BattleLevelCfg(Share.Octets oc)
        {
            id = oc.pop_int();
            
            name = oc.pop_string();
            
            // The two ints and two strings alternate: id, name, starMax, icon. Each pop advances
            // past the field just read.
            starMax = oc.pop_int();
            
            icon = oc.pop_string();
            
        }


        static public void	Load(byte[] bytes)
        {
            Share.Octets oc = new Share.Octets(bytes, bytes.Length);
            all = new Dictionary<int, BattleLevelCfg>();
            allList = new List<BattleLevelCfg>();
            // Loops until the buffer is empty. A truncated final record would make the pops run
            // past the end.
            while(!oc.is_empty())
            {
                BattleLevelCfg i = new BattleLevelCfg(oc);
                // Duplicate ids throw here, since Dictionary.Add refuses existing keys.
                all.Add(i.id, i);
                allList.Add(i);
            }
        }

        static public BattleLevelCfg Get(int key) {
            BattleLevelCfg res = null;
            all.TryGetValue(key, out res);
            return res;
        }

        static public Dictionary<int, BattleLevelCfg> GetAll() {
            return all;
        }

        static public List<BattleLevelCfg> GetAllList() {
            // The list keeps the buffer's record order, which GetAll's dictionary does not
            // promise.
            return allList;
        }
    }
}
