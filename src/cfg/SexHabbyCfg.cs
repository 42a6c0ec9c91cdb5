/*
 * Parses name entries keyed by id from a packed buffer into a static dictionary and an ordered
 * list. Load replaces both and must precede any lookup.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class SexHabbyCfg
{
    public const string Path = "cfg.SexHabbyCfg.oc";
    public int id;
    public string name;

    
    
    
    /// <summary>
    /// Each record is an int id followed by a name string.
    /// </summary>
    public SexHabbyCfg(Octets oc)
    {
        id = oc.pop_int();
        name = oc.pop_string();
        
    }
    static private Dictionary<int, SexHabbyCfg> all = null;
    static private List<SexHabbyCfg> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, SexHabbyCfg>();
        allList = new List<SexHabbyCfg>();
        while (!buf.is_empty())
        {
            SexHabbyCfg v = new SexHabbyCfg(buf);
            // Duplicate ids throw.
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    static public SexHabbyCfg Get(int key)
    {
        SexHabbyCfg v = null;
        // v stays null when the id is absent.
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, SexHabbyCfg> GetAll()
    {
        return all;
    }

    static public List<SexHabbyCfg> GetAllList()
    {
        return allList;
    }
    
}

}
