/*
 * Decodes text strings keyed by int id from a packed buffer into a static dictionary and a
 * file-ordered list. Load must run before Get.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class Strings
{
    public const string Path = "cfg.Strings.oc";
    public int id;
    public string content;

    
    
    
    /// <summary>
    /// Each record is an id followed by its content string.
    /// </summary>
    public Strings(Octets oc)
    {
        id = oc.pop_int();
        content = oc.pop_string();
        
    }
    static private Dictionary<int, Strings> all = null;
    static private List<Strings> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, Strings>();
        allList = new List<Strings>();
        while (!buf.is_empty())
        {
            Strings v = new Strings(buf);
            // A repeated id throws and ends the load.
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    /// <summary>
    /// Returns null for an id with no record.
    /// </summary>
    static public Strings Get(int key)
    {
        Strings v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, Strings> GetAll()
    {
        return all;
    }

    static public List<Strings> GetAllList()
    {
        return allList;
    }
    
}

}
