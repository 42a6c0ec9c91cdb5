/*
 * Message carrying one int time and nothing else; Pang shares this layout, so only the type code
 * and the class tell them apart.
 */
namespace bs.online.msg
{
using Share;
using Net;

public class Ping : Message
{
	public delegate void Handler(Ping msg);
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
        return 2097152;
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
