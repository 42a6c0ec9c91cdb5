/*
 * Head frame records, each with a resource path, name, description and condition string, are
 * decoded from a packed buffer. They are held in a dictionary by id and a list in file order, and
 * lookups work only after Load.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class HeadFrameCfg
{
    public const string Path = "cfg.HeadFrameCfg.oc";
    public int id;
    public string resPath;
    public string name;
    public string desc;
    public string condition;    

    
    
    
    /// <summary>
    /// One int followed by four strings; this read order defines the record layout.
    /// </summary>
    public HeadFrameCfg(Octets oc)
    {
        id = oc.pop_int();
        resPath = oc.pop_string();
        name = oc.pop_string();
        desc = oc.pop_string();
        condition = oc.pop_string();
        
    }
    static private Dictionary<int, HeadFrameCfg> all = null;
    static private List<HeadFrameCfg> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, HeadFrameCfg>();
        allList = new List<HeadFrameCfg>();
        while (!buf.is_empty())
        {
            HeadFrameCfg v = new HeadFrameCfg(buf);
            // A duplicate id throws and halts loading.
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    /// <summary>
    /// Returns null when no record has this id.
    /// </summary>
    static public HeadFrameCfg Get(int key)
    {
        HeadFrameCfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, HeadFrameCfg> GetAll()
    {
        return all;
    }

    static public List<HeadFrameCfg> GetAllList()
    {
        return allList;
    }
    
}

}
