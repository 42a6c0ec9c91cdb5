/*
 * Message carrying a peerId with the same single-long layout as CRequestJoinTeam; handle runs the
 * static handler only if one is set.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class SRequestJoinTeam : Message
{
	public delegate void Handler(SRequestJoinTeam msg);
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
		return 3145747;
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
