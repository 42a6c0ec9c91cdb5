/*
 * Loads the chest table from a binary buffer. Each record becomes a BoxCfg, stored by id for Get
 * and in buffer order for GetAllList. Each call to Load replaces both static collections, so
 * entries from an earlier load are dropped. The lookups work only after Load has run.
 */
using System.Collections.Generic;
using Share;

namespace cfg
{
    /// <summary>
    /// 宝箱配置
    /// </summary>
    public class BoxCfg
    {
        public const string Path = "cfg.BoxCfg.oc";

        private static Dictionary<int, BoxCfg> all = null; // id为key
        private static List<BoxCfg> allList;           // list
        public int id;
        /// <summary>
        /// 宝箱名字
        /// </summary>
        public string name;
        /// <summary>
        /// 宝箱类型
        /// </summary>
        public int boxType;
        /// <summary>
        /// 宝箱等级
        /// </summary>
        public int level;
        /// <summary>
        /// 宝箱图片
        /// </summary>
        public string icon;
        /// <summary>
        /// 动画名字
        /// </summary>
        public string animation;
        /// <summary>
        /// 出币数
        /// </summary>
        public string coinNum;
        /// <summary>
        /// 描述
        /// </summary>
        public string desc;
        /// <summary>
        /// 解锁时间
        /// </summary>
        public int unlockTime;
        /// <summary>
        /// 钻石解锁价格
        /// </summary>
        public int buyPrice;
        /// <summary>
        /// 经验值
        /// </summary>
        public int addExp;

       /// <summary>
       /// Fields are popped in a fixed sequence of int and string reads. The buffer has no field
       /// tags, so adding, removing or reordering a read here must match its layout; otherwise
       /// every following record is misread.
       /// </summary>
       public BoxCfg(Octets oc)
        {
              id = oc.pop_int();
              name = oc.pop_string();
              boxType = oc.pop_int();
              level = oc.pop_int();
              icon = oc.pop_string();
              animation = oc.pop_string();
              // coinNum is kept as the raw string from the buffer; it is not parsed here.
              coinNum = oc.pop_string();
              desc = oc.pop_string();
              unlockTime = oc.pop_int();
              buyPrice = oc.pop_int();
              addExp = oc.pop_int();
        }

        public static void Load(byte[] bytes)
        {
           Octets oc = new Octets(bytes,bytes.Length);
           all = new Dictionary<int, BoxCfg>();
           allList = new List<BoxCfg>();

           while (!oc.is_empty()) {
               BoxCfg temp = new BoxCfg(oc);
               all.Add(temp.id, temp);
               allList.Add(temp);
           }
        }

        public static BoxCfg Get(int key)
        {
           // TryGetValue leaves ret at null for an unknown id, so Get returns null instead of
           // throwing.
           BoxCfg ret=null;
           all.TryGetValue(key, out ret);
           return ret;
        }

        public static Dictionary<int, BoxCfg> GetAll()
        {
            return all;
        }

        public static List<BoxCfg> GetAllList()
        {
            return allList;
        }


    }
}
