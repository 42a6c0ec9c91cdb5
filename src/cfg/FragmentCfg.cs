/*
 * Decodes FragmentCfg records one after another from an Octets buffer. Load indexes them by id in
 * a dictionary and keeps them in file order in a list. Get, GetAll and GetAllList read these
 * static collections, which stay null until Load runs.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class FragmentCfg
{
    public const string Path = "cfg.FragmentCfg.oc";
    public int id;
    public string name;
    public string icon;
    public int level;
    public string desc;

    
    
    
    /// <summary>
    /// Fields are popped in a fixed order (int, two strings, int, string). This order must match
    /// the packed layout, or every later record misaligns.
    /// </summary>
    public FragmentCfg(Octets oc)
    {
        id = oc.pop_int();
        name = oc.pop_string();
        icon = oc.pop_string();
        level = oc.pop_int();
        desc = oc.pop_string();
        
    }
    static private Dictionary<int, FragmentCfg> all = null;
    static private List<FragmentCfg> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, FragmentCfg>();
        allList = new List<FragmentCfg>();
        while (!buf.is_empty())
        {
            FragmentCfg v = new FragmentCfg(buf);
            // A repeated id makes Dictionary.Add throw, which stops the load.
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    static public FragmentCfg Get(int key)
    {
        FragmentCfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, FragmentCfg> GetAll()
    {
        return all;
    }

    static public List<FragmentCfg> GetAllList()
    {
        return allList;
    }
    
}

}
