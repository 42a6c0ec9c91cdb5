/*
 * Loads the emoji table into a dictionary by id and a list in buffer order. Each record holds an
 * id, a name and an icon string. The getters read the collections set by the latest Load.
 */
using System.Collections.Generic;
using Share;

namespace cfg
{
    public class Emoji
    {
        public const string Path = "cfg.Emoji.oc";

        private static Dictionary<int, Emoji> all = null; // id为key
        private static List<Emoji> allList;           // list
        public int id;
        public string name;
        public string icon;

       /// <summary>
       /// Pops id, name and icon in that order; the two string reads must follow the int exactly as
       /// the buffer lays them out.
       /// </summary>
       public Emoji(Octets oc)
        {
              id = oc.pop_int();
              name = oc.pop_string();
              icon = oc.pop_string();
        }

        public static void Load(byte[] bytes)
        {
           Octets oc = new Octets(bytes,bytes.Length);
           all = new Dictionary<int, Emoji>();
           allList = new List<Emoji>();

           while (!oc.is_empty()) {
               Emoji temp = new Emoji(oc);
               all.Add(temp.id, temp);
               allList.Add(temp);
           }
        }

        /// <summary>
        /// Returns null for an id that is not in the table.
        /// </summary>
        public static Emoji Get(int key)
        {
           Emoji ret=null;
           all.TryGetValue(key, out ret);
           return ret;
        }

        public static Dictionary<int, Emoji> GetAll()
        {
            return all;
        }

        public static List<Emoji> GetAllList()
        {
            return allList;
        }


    }
}
