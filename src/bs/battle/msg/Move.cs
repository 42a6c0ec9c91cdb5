/*
 * Record of a roleId and a short direction, the same direction type CMove sends; ID is not
 * written.
 */
namespace bs.battle.msg
{
using Share;

public class Move : Marshal
{
	public const int ID = 3;

	public long roleId;
	public short direction;

	public Octets marshal(Octets os)
	{
		os.push(roleId);
		os.push(direction);
		return os;
	}

	public Octets unmarshal(Octets os)
	{
		roleId = os.pop_long();
		direction = os.pop_short();
		return os;
	}

};
}
