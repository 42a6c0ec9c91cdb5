/*
 * Decodes the system mail texts from a packed buffer and stores them by id and in file order. Each
 * record is an id, a title and a content. Load replaces both collections and must run before any
 * lookup.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class SystemMailCfg
{
    public const string Path = "cfg.SystemMailCfg.oc";
    public int id;
    /// <summary>
    /// 邮件标题
    /// </summary>
    public string title;
    /// <summary>
    /// 邮件内容
    /// </summary>
    public string content;

    public SystemMailCfg(Octets oc)
    {
        id = oc.pop_int();
        title = oc.pop_string();
        content = oc.pop_string();
    }
    static private Dictionary<int, SystemMailCfg> all = null;
    static private List<SystemMailCfg> allList;

    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, SystemMailCfg>();
        allList = new List<SystemMailCfg>();
        while (!buf.is_empty())
        {
            SystemMailCfg v = new SystemMailCfg(buf);
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    /// <summary>
    /// Returns null for an id with no record.
    /// </summary>
    static public SystemMailCfg Get(int key)
    {
        SystemMailCfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, SystemMailCfg> GetAll()
    {
        return all;
    }

    static public List<SystemMailCfg> GetAllList()
    {
        return allList;
    }
}
}
