/*
 * One role's result; CBattleEndData lists these, and unmarshal reads roleId, kill and occupyLand
 * in the order marshal writes them.
 */
namespace bs.battle.msg
{
using Share;

public class BattleRecord : Marshal
{
	public long roleId;
	public int kill;
	public int occupyLand;

	public Octets marshal(Octets os)
	{
		os.push(roleId);
		os.push(kill);
		os.push(occupyLand);
		return os;
	}

	public Octets unmarshal(Octets os)
	{
		roleId = os.pop_long();
		kill = os.pop_int();
		occupyLand = os.pop_int();
		return os;
	}

};
}
