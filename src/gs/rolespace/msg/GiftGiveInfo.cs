/*
 * Describes one gift entry: geftId and giftNum as ints, isAnonym as a bool and giveName as a
 * string, always in that order. RoleSpaceInfo writes a list of these and builds a fresh instance
 * for each one it reads.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class GiftGiveInfo:Share.Marshal
	{
		public int geftId;
		public int giftNum;
		public bool isAnonym;
		public string giveName = string.Empty;
		
		//构造函数
		public GiftGiveInfo()
		{
		}
		
		//序列化
		public Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.geftId);
			oc.push(this.giftNum);
			oc.push(this.isAnonym);
			oc.push(this.giveName);
			return oc;
		}
		
		//反序列化
		public Share.Octets unmarshal(Share.Octets oc)
		{
			this.geftId = oc.pop_int();
			this.giftNum = oc.pop_int();
			this.isAnonym = oc.pop_bool();
			this.giveName = oc.pop_string();
			return oc;
		}
	}
}
