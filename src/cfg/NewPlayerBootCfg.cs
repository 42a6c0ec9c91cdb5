/*
 * Decodes records, each pairing an id with lists of font and sound strings, from a packed buffer.
 * They are then held by id and in file order, and Load must run before any lookup.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class NewPlayerBootCfg
{
    public const string Path = "cfg.NewPlayerBootCfg.oc";
    public int id;
    public List<string> fonts = new List<string>();
    public List<string> sounds = new List<string>();

    
    
    
    /// <summary>
    /// After the id come two count-prefixed string lists, fonts first. For example, counts of 1 and
    /// 2 read three strings in all: one font, then two sounds.
    /// </summary>
    public NewPlayerBootCfg(Octets oc)
    {
        id = oc.pop_int();
        for(int size = oc.pop_int(); size > 0 ; size--)
        {
             string _v;
            _v = oc.pop_string();
            fonts.Add(_v);
        }
        // A count of zero or less adds nothing.
        for(int size = oc.pop_int(); size > 0 ; size--)
        {
             string _v;
            _v = oc.pop_string();
            sounds.Add(_v);
        }
        
    }
    static private Dictionary<int, NewPlayerBootCfg> all = null;
    static private List<NewPlayerBootCfg> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, NewPlayerBootCfg>();
        allList = new List<NewPlayerBootCfg>();
        while (!buf.is_empty())
        {
            NewPlayerBootCfg v = new NewPlayerBootCfg(buf);
            // Duplicate ids throw here.
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    static public NewPlayerBootCfg Get(int key)
    {
        NewPlayerBootCfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, NewPlayerBootCfg> GetAll()
    {
        return all;
    }

    static public List<NewPlayerBootCfg> GetAllList()
    {
        return allList;
    }
    
}

}
