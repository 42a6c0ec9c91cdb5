/*
 * Message with no payload that carries only its type code; handle runs the static handler if one
 * is assigned.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class SUdpHello : Message
{
	public delegate void Handler(SUdpHello msg);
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
		return 3145732;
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
