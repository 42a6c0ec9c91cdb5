/*
 * Login payload serialized field by field; unmarshal pops platform, data, deviceUniqueID,
 * deviceModel and mac in exactly the order marshal pushes them.
 */
namespace auth.msg
{
using Share;

public class CPlatformLogin : Marshal
{
	public int platform;
	public Octets data = new Octets();
	/// <summary>
	/// The strings start empty, so a fresh instance never carries null.
	/// </summary>
	public string deviceUniqueID=string.Empty;
	public string deviceModel=string.Empty;
	public string mac=string.Empty;

	public Octets marshal(Octets os)
	{
		os.push(platform);
		os.push(data);
		os.push(deviceUniqueID);
		os.push(deviceModel);
		os.push(mac);
		return os;
	}

	public Octets unmarshal(Octets os)
	{
		platform = os.pop_int();
		os.pop_octets(data);
		deviceUniqueID = os.pop_string();
		deviceModel = os.pop_string();
		mac = os.pop_string();
		return os;
	}

};
}
