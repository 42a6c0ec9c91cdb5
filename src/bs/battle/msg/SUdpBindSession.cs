/*
 * Message with no payload; receiving it does nothing but invoke the static handler, when one is
 * assigned.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class SUdpBindSession : Message
{
	public delegate void Handler(SUdpBindSession msg);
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
		return 3145735;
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
