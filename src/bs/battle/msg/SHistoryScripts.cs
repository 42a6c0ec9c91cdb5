/*
 * Message carrying a raw Octets block followed by currentFrame; the block is popped first, into
 * the existing cmds instance, and then the int frame.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class SHistoryScripts : Message
{
	public delegate void Handler(SHistoryScripts msg);
	public static Handler handler;

	public Octets cmds = new Octets(); //暂时不用protocol解析
	public int currentFrame;

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145740;
	}

	public override Octets marshal(Octets os)
	{
		os.push(cmds);
		os.push(currentFrame);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		os.pop_octets(cmds);
		currentFrame = os.pop_int();
		return os;
	}

};
}
