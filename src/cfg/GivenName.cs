/*
 * Loads a pool of given names from a packed buffer into an id-keyed dictionary and an ordered
 * list. Callers must call Load before any lookup, since both collections start null.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class GivenName
{
    public const string Path = "cfg.GivenName.oc";
    public int id;
    public string givenName;

    
    
    
    /// <summary>
    /// Each record is an int id followed by one string.
    /// </summary>
    public GivenName(Octets oc)
    {
        id = oc.pop_int();
        givenName = oc.pop_string();
        
    }
    static private Dictionary<int, GivenName> all = null;
    static private List<GivenName> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, GivenName>();
        allList = new List<GivenName>();
        while (!buf.is_empty())
        {
            GivenName v = new GivenName(buf);
            // A repeated id throws here.
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    static public GivenName Get(int key)
    {
        GivenName v = null;
        // When the id is missing, v is left null.
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, GivenName> GetAll()
    {
        return all;
    }

    static public List<GivenName> GetAllList()
    {
        return allList;
    }
    
}

}
