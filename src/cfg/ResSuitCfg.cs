/*
 * Decodes suit resource records from a packed buffer. Each links to a fragId, a nextId and the
 * component ids headSkin, tuoWei, effect and watermark, and carries fragNum and gold values. Load
 * indexes them by id and in file order.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class ResSuitCfg
{
    public const string Path = "cfg.ResSuitCfg.oc";
    public int id;
    public int fragId;
    public int flagId;
    public int level;
    public int nextId;
    public int maxLevel;
    public string name;
    public int headSkin;
    public int tuoWei;
    public int effect;
    public int watermark;
    public string icon;
    public int fragNum;
    public int gold;

    
    
    
    /// <summary>
    /// Twelve ints and two strings are popped in this exact order, with name seventh and icon
    /// twelfth. Shifting one read misaligns every following field and record.
    /// </summary>
    public ResSuitCfg(Octets oc)
    {
        id = oc.pop_int();
        fragId = oc.pop_int();
        flagId = oc.pop_int();
        level = oc.pop_int();
        nextId = oc.pop_int();
        maxLevel = oc.pop_int();
        name = oc.pop_string();
        headSkin = oc.pop_int();
        tuoWei = oc.pop_int();
        effect = oc.pop_int();
        watermark = oc.pop_int();
        icon = oc.pop_string();
        fragNum = oc.pop_int();
        gold = oc.pop_int();
        
    }
    static private Dictionary<int, ResSuitCfg> all = null;
    static private List<ResSuitCfg> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, ResSuitCfg>();
        allList = new List<ResSuitCfg>();
        while (!buf.is_empty())
        {
            ResSuitCfg v = new ResSuitCfg(buf);
            // A repeated id throws and ends the load.
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    /// <summary>
    /// Returns null for an id with no record.
    /// </summary>
    static public ResSuitCfg Get(int key)
    {
        ResSuitCfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, ResSuitCfg> GetAll()
    {
        return all;
    }

    static public List<ResSuitCfg> GetAllList()
    {
        return allList;
    }
    
}

}
