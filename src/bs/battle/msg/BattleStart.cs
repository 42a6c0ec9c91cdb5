/*
 * Start record holding a seed and a list of PlayerInfo robots, written as the count followed by
 * each entry.
 */
namespace bs.battle.msg
{
using System.Collections.Generic;
using Share;

public class BattleStart : Marshal
{
	public const int ID = 1;

	public int seed;
	public List<PlayerInfo> robots = new List<PlayerInfo>();

	public Octets marshal(Octets os)
	{
		os.push(seed);
		os.push(robots.Count);
		foreach(var _v_ in robots)
		{
			os.push(_v_);
		}
		return os;
	}

	public Octets unmarshal(Octets os)
	{
		seed = os.pop_int();
		{
			var _n_ = os.pop_int();
			// A zero or negative count reads nothing; entries are appended to robots without
			// clearing it first.
			while (_n_-- > 0)
			{
				PlayerInfo _v_ = new PlayerInfo(); 
				os.pop(_v_);
				robots.Add(_v_);
			}
		}
		return os;
	}

};
}
