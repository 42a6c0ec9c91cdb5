/*
 * Holds two ints, weiDu then jingDu, always written and read in that order. This lets the value
 * nest inside CUploadGPS and SOpenRoleSpace.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class GPS:Share.Marshal
	{
		public int weiDu;
		public int jingDu;
		
		//构造函数
		public GPS()
		{
		}
		
		//序列化
		public Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.weiDu);
			oc.push(this.jingDu);
			return oc;
		}
		
		//反序列化
		public Share.Octets unmarshal(Share.Octets oc)
		{
			this.weiDu = oc.pop_int();
			this.jingDu = oc.pop_int();
			return oc;
		}
	}
}
