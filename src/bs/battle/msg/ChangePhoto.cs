/*
 * Record pairing a byte photoIndex with a roleId; unlike CChangePhoto it names the role, and ID is
 * not among the bytes marshal writes.
 */
namespace bs.battle.msg
{
using Share;

public class ChangePhoto : Marshal
{
	public const int ID = 9;

	public byte photoIndex; //第几张照片
    public long roleId;

	public Octets marshal(Octets os)
	{
		os.push(photoIndex);
        os.push(roleId);
		return os;
	}

	public Octets unmarshal(Octets os)
	{
		photoIndex = os.pop_byte();
        roleId = os.pop_long();
		return os;
	}

};
}
