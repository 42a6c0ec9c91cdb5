/*
 * Message with the same single-int time layout as Ping but the next type code; handle forwards it
 * to the static handler when one is assigned.
 */
namespace bs.online.msg
{
using Share;
using Net;

public class Pang : Message
{
	public delegate void Handler(Pang msg);
	public static Handler handler;

	public int time;

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
        return 2097153;
	}

	public override Octets marshal(Octets os)
	{
		os.push(time);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		time = os.pop_int();
		return os;
	}

};
}
