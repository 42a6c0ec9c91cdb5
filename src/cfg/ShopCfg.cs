/*
 * Decodes shop entries from a packed buffer and indexes them by id and file order. Each names an
 * item by itemType and itemId, and gives a price type and price, tab placement, discount, purchase
 * limit, drop item and storeLevel.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class ShopCfg
{
    public const string Path = "cfg.ShopCfg.oc";
    public int id;
    public string name;               
    public string icon;               
    public int itemType;              
    public int itemId;                
    public int priceType;             
    public int buyPrice;              
    public int tabType;               
    public int sortOrderInTab;        
    public int discount;              
    public int buyNumLimit;           
    public int dropItemType;          
    public int dropItemNum;           
    public int storeLevel;            

    
    
    
    /// <summary>
    /// Two strings follow the id, then eleven ints in this order. The packed layout must match it
    /// field for field.
    /// </summary>
    public ShopCfg(Octets oc)
    {
        id = oc.pop_int();
        name = oc.pop_string();
        icon = oc.pop_string();
        itemType = oc.pop_int();
        itemId = oc.pop_int();
        priceType = oc.pop_int();
        buyPrice = oc.pop_int();
        tabType = oc.pop_int();
        sortOrderInTab = oc.pop_int();
        discount = oc.pop_int();
        buyNumLimit = oc.pop_int();
        dropItemType = oc.pop_int();
        dropItemNum = oc.pop_int();
        storeLevel = oc.pop_int();
        
    }
    static private Dictionary<int, ShopCfg> all = null;
    static private List<ShopCfg> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, ShopCfg>();
        allList = new List<ShopCfg>();
        while (!buf.is_empty())
        {
            ShopCfg v = new ShopCfg(buf);
            // A duplicate id throws and stops loading.
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    /// <summary>
    /// Unknown ids give null rather than throwing.
    /// </summary>
    static public ShopCfg Get(int key)
    {
        ShopCfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, ShopCfg> GetAll()
    {
        return all;
    }

    /// <summary>
    /// The list keeps file order, not sortOrderInTab order, so callers that need tab order must
    /// sort it themselves.
    /// </summary>
    static public List<ShopCfg> GetAllList()
    {
        return allList;
    }
    
}

}
