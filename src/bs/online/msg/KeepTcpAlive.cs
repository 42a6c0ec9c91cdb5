/*
 * Message with no payload; its type code comes right after Ping's and Pang's, and handle only runs
 * the static handler if one is set.
 */
namespace bs.online.msg
{
using Share;
using Net;

public class KeepTcpAlive : Message
{
	public delegate void Handler(KeepTcpAlive msg);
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
        return 2097154;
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
