/*
 * Level records carry star and maxstar counts, star add and cut values for role and team ranking,
 * an icon, a list of RobotInfo entries and a rankGold list. Load decodes them from a packed buffer
 * and indexes them by id and by file order.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class LevelCfg
{
    public const string Path = "cfg.LevelCfg.oc";
    public int id;
    public string name;
    public int star;
    public int maxstar;
    public int rankRole_addStar;
    public int rankRole_cutStar;
    public int rankTeam_addStar;
    public int rankTeam_cutStar;
    public string icon;
    /// <summary>
    /// Both lists are created with the object, so the constructor only appends to them, and a zero
    /// count leaves them empty.
    /// </summary>
    public List<cfg.RobotInfo> robot = new List<cfg.RobotInfo>();
    public List<int> rankGold = new List<int>();

    
    
    
    public LevelCfg(Octets oc)
    {
        id = oc.pop_int();
        name = oc.pop_string();
        star = oc.pop_int();
        maxstar = oc.pop_int();
        rankRole_addStar = oc.pop_int();
        rankRole_cutStar = oc.pop_int();
        rankTeam_addStar = oc.pop_int();
        rankTeam_cutStar = oc.pop_int();
        icon = oc.pop_string();
        // Each list is prefixed by its count. A count of 2 reads two RobotInfo entries of two ints
        // each, four ints in all, and zero or a negative count reads nothing.
        for(int size = oc.pop_int(); size > 0 ; size--)
        {
             cfg.RobotInfo _v;
            _v = new cfg.RobotInfo(oc);
            robot.Add(_v);
        }
        // The rankGold count follows the last robot entry directly.
        for(int size = oc.pop_int(); size > 0 ; size--)
        {
             int _v;
            _v = oc.pop_int();
            rankGold.Add(_v);
        }
        
    }
    static private Dictionary<int, LevelCfg> all = null;
    static private List<LevelCfg> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, LevelCfg>();
        allList = new List<LevelCfg>();
        while (!buf.is_empty())
        {
            LevelCfg v = new LevelCfg(buf);
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    static public LevelCfg Get(int key)
    {
        LevelCfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, LevelCfg> GetAll()
    {
        return all;
    }

    static public List<LevelCfg> GetAllList()
    {
        return allList;
    }
    
}

}
