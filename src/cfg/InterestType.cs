/*
 * Loads interest categories with a type name and description from a packed buffer into an id map
 * and a file-ordered list. All callers share them statically until the next Load replaces them.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class InterestType
{
    public const string Path = "cfg.InterestType.oc";
    public int id;
    public string typeName;
    public string desc;

    
    
    
    /// <summary>
    /// Reads an int id and two strings, in this order.
    /// </summary>
    public InterestType(Octets oc)
    {
        id = oc.pop_int();
        typeName = oc.pop_string();
        desc = oc.pop_string();
        
    }
    static private Dictionary<int, InterestType> all = null;
    static private List<InterestType> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, InterestType>();
        allList = new List<InterestType>();
        while (!buf.is_empty())
        {
            InterestType v = new InterestType(buf);
            // Repeated ids throw.
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    static public InterestType Get(int key)
    {
        InterestType v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    /// <summary>
    /// Hands out the dictionary itself, not a copy.
    /// </summary>
    static public Dictionary<int, InterestType> GetAll()
    {
        return all;
    }

    static public List<InterestType> GetAllList()
    {
        return allList;
    }
    
}

}
