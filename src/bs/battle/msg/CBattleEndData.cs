/*
 * Message sending a count, then each BattleRecord; handle passes itself to the static handler, or
 * does nothing if none is set.
 */
namespace bs.battle.msg
{
using System.Collections.Generic;
using Share;
using Net;

public class CBattleEndData : Message
{
	public delegate void Handler(CBattleEndData msg);
	public static Handler handler;

	public List<BattleRecord> records = new List<BattleRecord>();

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 3145745;
	}

	public override Octets marshal(Octets os)
	{
		os.push(records.Count);
		foreach(var _v_ in records)
		{
			os.push(_v_);
		}
		return os;
	}

	public override Octets unmarshal(Octets os)
	{
		{
			var _n_ = os.pop_int();
			// With a count of 3, three fresh BattleRecords are popped and appended; records is not
			// cleared, so earlier entries stay.
			while (_n_-- > 0)
			{
				BattleRecord _v_ = new BattleRecord(); 
				os.pop(_v_);
				records.Add(_v_);
			}
		}
		return os;
	}

};
}
