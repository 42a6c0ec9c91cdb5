/*
 * Message carrying one int speakId; SPlayerSpeakId pairs the same id with a roleId, and handle
 * forwards to the static handler when set.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class CPlayerSpeakId : Message
{
	public delegate void Handler(CPlayerSpeakId msg);
	public static Handler handler;

	public int speakId;

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145742;
	}

	public override Octets marshal(Octets os)
	{
		os.push(speakId);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		speakId = os.pop_int();
		return os;
	}

};
}
