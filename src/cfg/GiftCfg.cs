/*
 * Gift records are decoded in sequence from a packed buffer. Load indexes them by id and keeps
 * file order in a list, and Get returns null for an unknown id. Load must be called first, because
 * both static collections are null until then.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class GiftCfg
{
    public const string Path = "cfg.GiftCfg.oc";
    public int id;                
    public string name;           
    public string icon;           
    public string desc;           
    public int charmValue;        
    public int gainMoney;         
    public int gainDiamond;       
    public int sellMoneyType;     
    public int sellMoney;         
    public int sellDiscount;      

    
    
    
    /// <summary>
    /// Ten values are popped in declaration order: three strings after id, then six ints. Any
    /// change to the packed layout must be mirrored here.
    /// </summary>
    public GiftCfg(Octets oc)
    {
        id = oc.pop_int();
        name = oc.pop_string();
        icon = oc.pop_string();
        desc = oc.pop_string();
        charmValue = oc.pop_int();
        gainMoney = oc.pop_int();
        gainDiamond = oc.pop_int();
        sellMoneyType = oc.pop_int();
        sellMoney = oc.pop_int();
        sellDiscount = oc.pop_int();
        
    }
    static private Dictionary<int, GiftCfg> all = null;
    static private List<GiftCfg> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, GiftCfg>();
        allList = new List<GiftCfg>();
        while (!buf.is_empty())
        {
            GiftCfg v = new GiftCfg(buf);
            // Duplicate ids make Dictionary.Add throw, ending the load.
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    static public GiftCfg Get(int key)
    {
        GiftCfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, GiftCfg> GetAll()
    {
        return all;
    }

    static public List<GiftCfg> GetAllList()
    {
        return allList;
    }
    
}

}
