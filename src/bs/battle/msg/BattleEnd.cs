/*
 * Empty record: marshal and unmarshal move no bytes, and ID is not written.
 */
namespace bs.battle.msg
{
using Share;

public class BattleEnd : Marshal
{
	public const int ID = 8;

	public Octets marshal(Octets os)
	{
		return os;
	}

	public Octets unmarshal(Octets os)
	{
		return os;
	}

};
}
