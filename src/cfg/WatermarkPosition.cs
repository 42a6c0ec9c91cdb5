/*
 * Decodes watermark positions, each an id with integer x and y, from a packed buffer. They are
 * stored by id and in file order, and lookups need Load first.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class WatermarkPosition
{
    public const string Path = "cfg.WatermarkPosition.oc";
    public int id;
    public int x;
    public int y;

    
    
    
    /// <summary>
    /// Reads three ints: id, then x, then y.
    /// </summary>
    public WatermarkPosition(Octets oc)
    {
        id = oc.pop_int();
        x = oc.pop_int();
        y = oc.pop_int();
        
    }
    static private Dictionary<int, WatermarkPosition> all = null;
    static private List<WatermarkPosition> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, WatermarkPosition>();
        allList = new List<WatermarkPosition>();
        while (!buf.is_empty())
        {
            WatermarkPosition v = new WatermarkPosition(buf);
            // A repeated id throws and halts the load.
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    static public WatermarkPosition Get(int key)
    {
        WatermarkPosition v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, WatermarkPosition> GetAll()
    {
        return all;
    }

    static public List<WatermarkPosition> GetAllList()
    {
        return allList;
    }
    
}

}
