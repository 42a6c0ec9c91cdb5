/*
 * Message with one byte photoIndex, so only 0 to 255 fit; handle forwards to the static handler,
 * which every instance of the class shares.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class CChangePhoto : Message
{
	public delegate void Handler(CChangePhoto msg);
	public static Handler handler;

	public byte photoIndex;

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145753;
	}

	public override Octets marshal(Octets os)
	{
		os.push(photoIndex);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		photoIndex = os.pop_byte();
		return os;
	}

};
}
