/*
 * Move request with a frame number and a short direction; marshal writes frame before dir,
 * unmarshal reads them in that order, and handle runs the static handler when set.
 */
namespace bs.battle.msg
{
using Share;
using Net;

public class CMove : Message
{
	public delegate void Handler(CMove msg);
	public static Handler handler;

	public int frame; //请求帧
	public short dir; //朝向

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145736;
	}

	public override Octets marshal(Octets os)
	{
		os.push(frame);
		os.push(dir);
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		frame = os.pop_int();
		dir = os.pop_short();
		return os;
	}

};
}
