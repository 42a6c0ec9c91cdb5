/*
 * Message whose payload is one raw Octets block; unmarshal pops it into the existing cmds instance
 * and leaves its contents for the handler to parse.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class SCommands : Message
{
	public delegate void Handler(SCommands msg);
	public static Handler handler;

	public Octets cmds = new Octets();

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145754;
	}

	public override Octets marshal(Octets os)
	{
		os.push(cmds);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		os.pop_octets(cmds);
		return os;
	}

};
}
