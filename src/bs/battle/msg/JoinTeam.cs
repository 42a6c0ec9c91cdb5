/*
 * Record of a roleId and an int teamId, popped back in the same order marshal pushes them.
 */
namespace bs.battle.msg
{
using Share;

public class JoinTeam : Marshal
{
	public const int ID = 6;

	public long roleId;
	public int teamId;

	public Octets marshal(Octets os)
	{
		os.push(roleId);
		os.push(teamId);
		return os;
	}

	public Octets unmarshal(Octets os)
	{
		roleId = os.pop_long();
		teamId = os.pop_int();
		return os;
	}

};
}
