/*
 * Message carrying only a peerId; handle forwards it to the class-wide static handler, and with no
 * handler assigned it does nothing.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class CConfirmJoinTeam : Message
{
	public delegate void Handler(CConfirmJoinTeam msg);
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
		return 3145748;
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
