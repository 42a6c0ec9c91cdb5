/*
 * Message carrying a byte code and a peerId; the error constants are ints, and comparing code with
 * them promotes the byte to int. Any byte value decodes, including values with no constant.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class SJoinTeamError : Message
{
	public delegate void Handler(SJoinTeamError msg);
	public static Handler handler;

	public const int PeerIsInTeam = 1;
	public const int PeerRefuse = 2;

	public byte code;
	public long peerId;

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145751;
	}

	public override Octets marshal(Octets os)
	{
		os.push(code);
		os.push(peerId);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		code = os.pop_byte();
		peerId = os.pop_long();
		return os;
	}

};
}
