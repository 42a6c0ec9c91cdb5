/*
 * Parses interest entries, each with an insType value, from a packed buffer and holds them by id
 * and in order. Load must run before Get or the listing methods.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class InterestCfg
{
    public const string Path = "cfg.InterestCfg.oc";
    public int id;
    public int insType;
    public string name;

    
    
    
    /// <summary>
    /// The layout is id, insType, then name; reading out of order would misalign every later
    /// record.
    /// </summary>
    public InterestCfg(Octets oc)
    {
        id = oc.pop_int();
        insType = oc.pop_int();
        name = oc.pop_string();
        
    }
    static private Dictionary<int, InterestCfg> all = null;
    static private List<InterestCfg> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, InterestCfg>();
        allList = new List<InterestCfg>();
        while (!buf.is_empty())
        {
            InterestCfg v = new InterestCfg(buf);
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    /// <summary>
    /// Yields null for ids absent from the table.
    /// </summary>
    static public InterestCfg Get(int key)
    {
        InterestCfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, InterestCfg> GetAll()
    {
        return all;
    }

    static public List<InterestCfg> GetAllList()
    {
        return allList;
    }
    
}

}
