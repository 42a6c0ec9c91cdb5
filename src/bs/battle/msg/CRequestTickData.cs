/*
 * Message sending currentOpSerial then tickSerial, the same two ints in the same order as the Tick
 * record; unmarshal must keep that order or the values swap.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class CRequestTickData : Message
{
	public delegate void Handler(CRequestTickData msg);
	public static Handler handler;

	public int currentOpSerial;
	public int tickSerial;

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145737;
	}

	public override Octets marshal(Octets os)
	{
		os.push(currentOpSerial);
		os.push(tickSerial);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		currentOpSerial = os.pop_int();
		tickSerial = os.pop_int();
		return os;
	}

};
}
