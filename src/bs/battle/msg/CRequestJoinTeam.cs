/*
 * Message carrying a peerId; SRequestJoinTeam has the same single-long layout with its own type
 * code, and handle runs the static handler only when assigned.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class CRequestJoinTeam : Message
{
	public delegate void Handler(CRequestJoinTeam msg);
	public static Handler handler;

	public long peerId;

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145746;
	}

	public override Octets marshal(Octets os)
	{
		os.push(peerId);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		peerId = os.pop_long();
		return os;
	}

};
}
