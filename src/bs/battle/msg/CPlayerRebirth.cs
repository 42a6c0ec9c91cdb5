/*
 * Message with no payload: marshal and unmarshal move no bytes, so receiving it only runs the
 * static handler, if one is set.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class CPlayerRebirth : Message
{
	public delegate void Handler(CPlayerRebirth msg);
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
		return 3145738;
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
