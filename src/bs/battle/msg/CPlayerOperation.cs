/*
 * Request holding only a byte opType; Operation's int constants 1 and 2 are constant expressions
 * in byte range, so they assign to it without a cast.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class CPlayerOperation : Message
{
	public delegate void Handler(CPlayerOperation msg);
	public static Handler handler;

	public byte opType;

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145752;
	}

	public override Octets marshal(Octets os)
	{
		os.push(opType);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		opType = os.pop_byte();
		return os;
	}

};
}
