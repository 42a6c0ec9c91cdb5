/*
 * Message carrying an int battleType, the same type as BattleType.XianShi; it is not in the
 * AllBsMsgs list, and handle runs the static handler if one is set.
 */
namespace gs.battle.msg
{
using Share;
using Net;

public class CClickBattle : Message
{
	public delegate void Handler(CClickBattle msg);
	public static Handler handler;

	public int battleType;

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 7340032;
	}

	public override Octets marshal(Octets os)
	{
		os.push(battleType);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		battleType = os.pop_int();
		return os;
	}

};
}
