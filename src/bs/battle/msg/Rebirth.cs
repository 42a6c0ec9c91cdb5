/*
 * Record holding only the roleId it applies to; marshal does not write ID.
 */
namespace bs.battle.msg
{
using Share;

public class Rebirth : Marshal
{
	public const int ID = 5;

	public long roleId;

	public Octets marshal(Octets os)
	{
		os.push(roleId);
		return os;
	}

	public Octets unmarshal(Octets os)
	{
		roleId = os.pop_long();
		return os;
	}

};
}
