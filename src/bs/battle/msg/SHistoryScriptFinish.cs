/*
 * Message with no payload; when it arrives it only runs the static handler, if one is assigned.
 * Its type code comes right after SHistoryScripts'.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class SHistoryScriptFinish : Message
{
	public delegate void Handler(SHistoryScriptFinish msg);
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
		return 3145741;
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
