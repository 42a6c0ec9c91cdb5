/*
 * Message carrying roomId then sessionId; sessionId has the type CUdpBindSession sends, and handle
 * forwards the decoded message to the static handler when one is set.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class SEnterRoom : Message
{
	public delegate void Handler(SEnterRoom msg);
	public static Handler handler;

	public long roomId;
	public long sessionId;

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145730;
	}

	public override Octets marshal(Octets os)
	{
		os.push(roomId);
		os.push(sessionId);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		roomId = os.pop_long();
		sessionId = os.pop_long();
		return os;
	}

};
}
