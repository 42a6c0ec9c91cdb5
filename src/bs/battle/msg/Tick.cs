/*
 * Record of two ints, opSerial then tickSerial, the same pair in the same order that
 * CRequestTickData sends.
 */
namespace bs.battle.msg
{
using Share;

public class Tick : Marshal
{
	public const int ID = 4;

	public int opSerial; //服务器状态机步数
	public int tickSerial; //玩家操作（指令）序列号

	public Octets marshal(Octets os)
	{
		os.push(opSerial);
		os.push(tickSerial);
		return os;
	}

	public Octets unmarshal(Octets os)
	{
		opSerial = os.pop_int();
		tickSerial = os.pop_int();
		return os;
	}

};
}
