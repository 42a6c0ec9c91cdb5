/*
 * Holds only int login-platform constants, the type of CPlatformLogin.platform; marshal and
 * unmarshal move no bytes.
 */
namespace auth.msg
{
using Share;

public class PlatformIds : Marshal
{
	public const int TEST = 0; //测试
	public const int QUICK = 1; //快速登陆
	public const int WECHAT = 2; //微信
	public const int QQ = 3; //手Q

	public Octets marshal(Octets os)
	{
		return os;
	}

	public Octets unmarshal(Octets os)
	{
		return os;
	}

};
}
