/*
 * Request to enter a room carrying roleId, roomId, randCode, opSerial and isWatchRole; unmarshal
 * reads them back in the same order marshal writes them.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class CEnterRoom : Message
{
	public delegate void Handler(CEnterRoom msg);
	public static Handler handler;

	public long roleId;
	public long roomId;
    /// <summary>
    /// randCode also appears in CUdpBindSession, and both error messages define a RandCodeWrong
    /// code.
    /// </summary>
    public long randCode;
	public int opSerial;
	public bool isWatchRole;

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145728;
	}

	public override Octets marshal(Octets os)
	{
		os.push(roleId);
		os.push(roomId);
		os.push(randCode);
		os.push(opSerial);
		os.push(isWatchRole);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		roleId = os.pop_long();
		roomId = os.pop_long();
        randCode = os.pop_long();
        opSerial = os.pop_int();
		isWatchRole = os.pop_bool();
		return os;
	}

};
}
