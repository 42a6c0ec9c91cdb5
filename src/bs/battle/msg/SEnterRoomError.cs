/*
 * Message carrying an int code that is compared against the three constants declared here; handle
 * forwards it to the static handler. Codes outside those three still decode without complaint.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class SEnterRoomError : Message
{
	public delegate void Handler(SEnterRoomError msg);
	public static Handler handler;

	public const int RoomNotExist = 1;
	public const int RandCodeWrong = 2;
    public const int TickNumberWrong = 3;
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
		return 3145729;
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
