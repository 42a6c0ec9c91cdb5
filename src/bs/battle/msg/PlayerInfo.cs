/*
 * Player profile written as twelve fields in declaration order, which unmarshal must follow
 * exactly because each pop reads the next value. BattleStart and EnterPlayer embed it, so adding
 * or moving a field changes both layouts.
 */
namespace bs.battle.msg
{
using Share;

public class PlayerInfo : Marshal
{
	public long roleId;
	/// <summary>
	/// The three strings start empty, so a freshly built instance carries no null strings.
	/// </summary>
	public string name=string.Empty;
	public int roleskin;
	public int trailSkill;
	public int tailEffect;
	public int homeskin;
	public string photoSerial=string.Empty;
	public int headId;
	public string headPath=string.Empty;
	public int headFrameId;
	public int battleLevel;
	public int sex;

	public Octets marshal(Octets os)
	{
		os.push(roleId);
		os.push(name);
		os.push(roleskin);
		os.push(trailSkill);
		os.push(tailEffect);
		os.push(homeskin);
		os.push(photoSerial);
		os.push(headId);
		os.push(headPath);
		os.push(headFrameId);
		os.push(battleLevel);
		os.push(sex);
		return os;
	}

	public Octets unmarshal(Octets os)
	{
		roleId = os.pop_long();
		name = os.pop_string();
		roleskin = os.pop_int();
		trailSkill = os.pop_int();
		tailEffect = os.pop_int();
		homeskin = os.pop_int();
		photoSerial = os.pop_string();
		headId = os.pop_int();
		headPath = os.pop_string();
		headFrameId = os.pop_int();
		battleLevel = os.pop_int();
		sex = os.pop_int();
		return os;
	}

};
}
