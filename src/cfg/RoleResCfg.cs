/*
 * Decodes role resource records from a packed buffer and holds them by id and in file order. Each
 * has a resType code, fragId and nextId links, a resource path, an icon, and fragNum and gold
 * values.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class RoleResCfg
{
    public const string Path = "cfg.RoleResCfg.oc";
    public int id;
    public int resType;
    public int fragId;
    public int flagId;
    public int level;
    public int nextId;
    public int maxLevel;
    public string name;
    public string path;
    public string icon;
    public int fragNum;
    public int gold;

    
    
    
    /// <summary>
    /// Nine ints and three strings are popped in order, with name, path and icon read together
    /// after maxLevel.
    /// </summary>
    public RoleResCfg(Octets oc)
    {
        id = oc.pop_int();
        resType = oc.pop_int();
        fragId = oc.pop_int();
        flagId = oc.pop_int();
        level = oc.pop_int();
        nextId = oc.pop_int();
        maxLevel = oc.pop_int();
        name = oc.pop_string();
        path = oc.pop_string();
        icon = oc.pop_string();
        fragNum = oc.pop_int();
        gold = oc.pop_int();
        
    }
    static private Dictionary<int, RoleResCfg> all = null;
    static private List<RoleResCfg> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, RoleResCfg>();
        allList = new List<RoleResCfg>();
        while (!buf.is_empty())
        {
            RoleResCfg v = new RoleResCfg(buf);
            // Repeated ids throw.
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    /// <summary>
    /// Missing ids return null; Load must run first.
    /// </summary>
    static public RoleResCfg Get(int key)
    {
        RoleResCfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, RoleResCfg> GetAll()
    {
        return all;
    }

    static public List<RoleResCfg> GetAllList()
    {
        return allList;
    }
    
}

}
