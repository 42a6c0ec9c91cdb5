/*
 * Message carrying a roleId-to-speakId map, written as the entry count followed by each key and
 * value.
 */
namespace bs.battle.msg
{
using System.Collections.Generic;
using Share;
using Net;

public class SPlayerSpeakIds : Message
{
	public delegate void Handler(SPlayerSpeakIds msg);
	public static Handler handler;

	public Dictionary<long, int> ids = new Dictionary<long, int>();

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145744;
	}

	public override Octets marshal(Octets os)
	{
		os.push(ids.Count);
		// Dictionary enumeration order is unspecified, so entries may be written in any order;
		// decoding rebuilds the map by key.
		foreach(var _e_ in ids)
		{
			os.push(_e_.Key);
			os.push(_e_.Value);
		}
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		{
			var _n_ = os.pop_int();
			while (_n_-- > 0)
			{
				var _k_ = os.pop_long();
				var _v_ = os.pop_int();
				// A key repeated in the stream, or one already in ids, makes Dictionary.Add throw
				// ArgumentException.
				ids.Add(_k_, _v_);
			}
		}
		return os;
	}

};
}
