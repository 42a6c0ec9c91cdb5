/*
 * Decodes robot profile records from a packed buffer and indexes them by id and file order. Each
 * gives a name, sex and spacePhoto string, plus ids for head, head frame, role skin, tuoWei,
 * effect and watermark.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class Robot2Cfg
{
    public const string Path = "cfg.Robot2Cfg.oc";
    public int id;
    public string name;
    public int sex;
    public string spacePhoto;
    public int headId;
    public int headFrameId;
    public int roleSkinId;
    public int tuoWeiId;
    public int effectId;
    public int waterMarkId;

    
    
    
    /// <summary>
    /// Reads int, string, int, string, then six ints; this order is the record layout.
    /// </summary>
    public Robot2Cfg(Octets oc)
    {
        id = oc.pop_int();
        name = oc.pop_string();
        sex = oc.pop_int();
        spacePhoto = oc.pop_string();
        headId = oc.pop_int();
        headFrameId = oc.pop_int();
        roleSkinId = oc.pop_int();
        tuoWeiId = oc.pop_int();
        effectId = oc.pop_int();
        waterMarkId = oc.pop_int();
        
    }
    static private Dictionary<int, Robot2Cfg> all = null;
    static private List<Robot2Cfg> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, Robot2Cfg>();
        allList = new List<Robot2Cfg>();
        while (!buf.is_empty())
        {
            Robot2Cfg v = new Robot2Cfg(buf);
            // Duplicate ids throw.
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    /// <summary>
    /// Unknown ids give null; calling this before Load throws, because all is still null.
    /// </summary>
    static public Robot2Cfg Get(int key)
    {
        Robot2Cfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, Robot2Cfg> GetAll()
    {
        return all;
    }

    static public List<Robot2Cfg> GetAllList()
    {
        return allList;
    }
    
}

}
