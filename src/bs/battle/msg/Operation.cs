/*
 * Record of which role did which operation; opType is a byte, and the two int constants fit it
 * without a cast.
 */
namespace bs.battle.msg
{
using Share;

public class Operation : Marshal
{
	public const int ID = 7;

	public const int OP_SPEEDUP = 1; //奔跑
	public const int OP_FANGFEI = 2; //自爆, 皮甲

	public long roleId;
	public byte opType;

	public Octets marshal(Octets os)
	{
		os.push(roleId);
		os.push(opType);
		return os;
	}

	public Octets unmarshal(Octets os)
	{
		roleId = os.pop_long();
		opType = os.pop_byte();
		return os;
	}

};
}
