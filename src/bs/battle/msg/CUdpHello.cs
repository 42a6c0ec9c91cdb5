/*
 * Message with no payload; all it carries is its getType code, and receiving it only runs the
 * static handler, if set.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class CUdpHello : Message
{
	public delegate void Handler(CUdpHello msg);
	public static Handler handler;


	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145731;
	}

	public override Octets marshal(Octets os)
	{
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		return os;
	}

};
}
