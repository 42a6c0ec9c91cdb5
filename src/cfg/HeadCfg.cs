/*
 * Decodes head entries from a packed buffer and stores them by id and in file order. Load replaces
 * both collections on each call and must run before any lookup.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class HeadCfg
{
    public const string Path = "cfg.HeadCfg.oc";
    public int id;
    public string resPath;
    public string name;

    
    
    
    /// <summary>
    /// Reads id, then the resPath string, then the name, matching the packed order.
    /// </summary>
    public HeadCfg(Octets oc)
    {
        id = oc.pop_int();
        resPath = oc.pop_string();
        name = oc.pop_string();
        
    }
    static private Dictionary<int, HeadCfg> all = null;
    static private List<HeadCfg> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, HeadCfg>();
        allList = new List<HeadCfg>();
        while (!buf.is_empty())
        {
            HeadCfg v = new HeadCfg(buf);
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    static public HeadCfg Get(int key)
    {
        HeadCfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, HeadCfg> GetAll()
    {
        return all;
    }

    /// <summary>
    /// Returns the live list, so changes made by callers affect the shared table.
    /// </summary>
    static public List<HeadCfg> GetAllList()
    {
        return allList;
    }
    
}

}
