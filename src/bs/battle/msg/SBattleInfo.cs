/*
 * Message with one int timeLeft; handle forwards it to the static handler, and with none assigned
 * the decoded value goes unused.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class SBattleInfo : Message
{
	public delegate void Handler(SBattleInfo msg);
	public static Handler handler;

	public int timeLeft;

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145739;
	}

	public override Octets marshal(Octets os)
	{
		os.push(timeLeft);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		timeLeft = os.pop_int();
		return os;
	}

};
}
