/*
 * Message carrying an int code that is matched against the two constants here. RandCodeWrong is 1
 * here but 2 in SEnterRoomError, so each code must be read against its own message's constants.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class SUdpBindSessionError : Message
{
	public delegate void Handler(SUdpBindSessionError msg);
	public static Handler handler;

	public const int RandCodeWrong = 1;
    public const int RoleSessionNotMatch = 2;
	public int code;

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145734;
	}

	public override Octets marshal(Octets os)
	{
		os.push(code);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		code = os.pop_int();
		return os;
	}

};
}
