/*
 * Parses job names keyed by int id from a packed buffer into a static dictionary and list. Get,
 * GetAll and GetAllList see null collections until Load runs.
 */
using Share;
using System.Collections.Generic;
namespace cfg
{
public class JobCfg
{
    public const string Path = "cfg.JobCfg.oc";
    public int id;
    public string name;

    
    
    
    /// <summary>
    /// Each record is just an id followed by a name string.
    /// </summary>
    public JobCfg(Octets oc)
    {
        id = oc.pop_int();
        name = oc.pop_string();
        
    }
    static private Dictionary<int, JobCfg> all = null;
    static private List<JobCfg> allList;

    
    static public void Load(byte[] bytes)
    {
        Octets buf = new Octets(bytes, bytes.Length);
        all = new Dictionary<int, JobCfg>();
        allList = new List<JobCfg>();
        while (!buf.is_empty())
        {
            JobCfg v = new JobCfg(buf);
            // A duplicate id throws, stopping the load.
            all.Add(v.id, v);
            allList.Add(v);
        }
    }

    
    static public JobCfg Get(int key)
    {
        JobCfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }

    static public Dictionary<int, JobCfg> GetAll()
    {
        return all;
    }

    static public List<JobCfg> GetAllList()
    {
        return allList;
    }
    
}

}
