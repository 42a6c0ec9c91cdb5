/*
 * Holds province, city and county strings, written and read in that order. CChangeInfo,
 * SChangeInfo and RoleSpaceInfo embed it as a nested value, and CUploadArea sends the same three
 * strings as its whole body.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class Area:Share.Marshal
	{
		public string province = string.Empty;
		public string city = string.Empty;
		public string county = string.Empty;
		
		//构造函数
		public Area()
		{
		}
		
		//序列化
		public Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.province);
			oc.push(this.city);
			oc.push(this.county);
			return oc;
		}
		
		//反序列化
		public Share.Octets unmarshal(Share.Octets oc)
		{
			this.province = oc.pop_string();
			this.city = oc.pop_string();
			this.county = oc.pop_string();
			return oc;
		}
	}
}
