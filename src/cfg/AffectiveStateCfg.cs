/*
 * Builds a static lookup table of emotional states from one packed binary buffer. Each record is
 * an int id followed by a string name. Load must run before Get, GetAll or GetAllList, since the
 * shared collections start null. Each Load call replaces both collections.
 */
using System.Collections.Generic;

namespace cfg {

    /// <summary>
    /// 情感状态
    /// </summary>
    public class AffectiveStateCfg
    {
        public const string Path = "cfg.AffectiveStateCfg.oc";

        static private Dictionary<int ,AffectiveStateCfg> all = null;

        static private List<AffectiveStateCfg> allList;

        /// <summary>
        /// ID
        /// </summary>
        public int id;

        /// <summary>
        /// 名字
        /// </summary>
        public string name;
        public AffectiveStateCfg(Share.Octets oc)
        {
            // Fields are popped in stored order; reordering these reads would misalign every later
            // record.
            id = oc.pop_int();
            
            name = oc.pop_string();
            
        }


        static public void	Load(byte[] bytes)
        {
            Share.Octets oc = new Share.Octets(bytes, bytes.Length);
            all = new Dictionary<int, AffectiveStateCfg>();
            allList = new List<AffectiveStateCfg>();
            while(!oc.is_empty())
            {
                AffectiveStateCfg i = new AffectiveStateCfg(oc);
                // Dictionary.Add throws on a repeated id, which stops the load partway through.
                all.Add(i.id, i);
                allList.Add(i);
            }
        }

        static public AffectiveStateCfg Get(int key) {
            AffectiveStateCfg res = null;
            // An id that is not loaded leaves res null, so callers receive null rather than an
            // exception.
            all.TryGetValue(key, out res);
            return res;
        }

        static public Dictionary<int, AffectiveStateCfg> GetAll() {
            return all;
        }

        static public List<AffectiveStateCfg> GetAllList() {
            return allList;
        }
    }
}
