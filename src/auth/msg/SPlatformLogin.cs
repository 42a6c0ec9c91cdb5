/*
 * Auth server reply to CPlatformLogin, sent as the whole HTTP response body. code 0 means the
 * platform login was accepted; userId and session are then the account and session key that
 * RoleMgr.LoginPlatform uses.
 */
namespace auth.msg
{
using Share;

public class SPlatformLogin : Marshal
{
	public int code;
	public string userId=string.Empty;
	public string session=string.Empty;

	public Octets marshal(Octets os)
	{
		os.push(code);
		os.push(userId);
		os.push(session);
		return os;
	}

	public Octets unmarshal(Octets os)
	{
		code = os.pop_int();
		userId = os.pop_string();
		session = os.pop_string();
		return os;
	}

};
}
