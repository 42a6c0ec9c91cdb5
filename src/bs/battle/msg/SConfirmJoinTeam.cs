/*
 * Message carrying a peerId, with the same layout as CConfirmJoinTeam but a different type code,
 * so the two are not interchangeable.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class SConfirmJoinTeam : Message
{
	public delegate void Handler(SConfirmJoinTeam msg);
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
		return 3145750;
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
