/*
 * Message pairing a roleId with the speakId that CPlayerSpeakId sends alone; roleId is read before
 * speakId, which matches the write order.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class SPlayerSpeakId : Message
{
	public delegate void Handler(SPlayerSpeakId msg);
	public static Handler handler;

	public long roleId;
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
		return 3145743;
	}

	public override Octets marshal(Octets os)
	{
		os.push(roleId);
		os.push(speakId);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		roleId = os.pop_long();
		speakId = os.pop_int();
		return os;
	}

};
}
