/*
 * Message carrying roleId, sessionId and randCode, three longs written and read in that order.
 * sessionId has the same type as SEnterRoom's, and randCode as CEnterRoom's.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class CUdpBindSession : Message
{
	public delegate void Handler(CUdpBindSession msg);
	public static Handler handler;

	public long roleId;
	public long sessionId;
    public long randCode;

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145733;
	}

	public override Octets marshal(Octets os)
	{
		os.push(roleId);
		os.push(sessionId);
        os.push(randCode);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		roleId = os.pop_long();
		sessionId = os.pop_long();
        randCode = os.pop_long();
		return os;
	}

};
}
