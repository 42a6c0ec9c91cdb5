/*
 * Message carrying a peerId, laid out like CConfirmJoinTeam and CRequestJoinTeam; only the class
 * and its getType value tell them apart.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class CRefuseJoinTeam : Message
{
	public delegate void Handler(CRefuseJoinTeam msg);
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
		return 3145749;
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
