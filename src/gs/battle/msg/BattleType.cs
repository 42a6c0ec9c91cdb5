/*
 * Holds an int battle-type constant; marshal and unmarshal move no bytes.
 */
namespace gs.battle.msg
{
using Share;

public class BattleType : Marshal
{
	public const int XianShi = 1;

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
