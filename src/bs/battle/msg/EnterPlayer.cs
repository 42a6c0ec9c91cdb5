/*
 * Wraps one PlayerInfo; unmarshal fills the existing player instance instead of creating a new
 * one.
 */
namespace bs.battle.msg
{
using Share;

public class EnterPlayer : Marshal
{
	public const int ID = 2;

	public PlayerInfo player = new PlayerInfo();

	public Octets marshal(Octets os)
	{
		os.push(player);
		return os;
	}

	public Octets unmarshal(Octets os)
	{
		os.pop(player);
		return os;
	}

};
}
