// this file is auto-generated, don't modify it!
using System;
using System.Collections.Generic;
using Net;
using gs.online;
using gs.gm;
using gs.role;
using gs.shop;
using gs.rank;
using gs.battle;
using gs.rolespace;
using gs.friends;
using gs.chat;
using gs.gps;
using gs.box;
using gs.stat;
using gs.setting;
using gs.mail;
using gs.zhibo;

namespace online
{
    public sealed class AllClientMsgs
    {
        /// <summary>
        /// The static constructor runs once, before the first use of AllClientMsgs, for example the
        /// first read of All. It fills All with one freshly constructed, default-valued instance of
        /// each listed message type. Entries are grouped by module in the order online, gm, role,
        /// shop, rank, battle, rolespace, friends, chat, gps, box, stat, setting, mail, zhibo.
        /// Within the online and rank groups, entries are added in ascending type-code order rather
        /// than in the order the classes are declared below.
        /// </summary>
        static AllClientMsgs()
        {
            // 2097152 = 0x200000
            All.Add(new gs.online.msg.CAutoLoginVisitor());
            // 2097153 = 0x200001
            All.Add(new gs.online.msg.CAutoLoginRole());
            // 2097154 = 0x200002
            All.Add(new gs.online.msg.SRoleServerInfo());
            // 2097155 = 0x200003
            All.Add(new gs.online.msg.SIsCreateRole());
            // 2097156 = 0x200004
            All.Add(new gs.online.msg.SLoginFinished());
            // 2097157 = 0x200005
            All.Add(new gs.online.msg.SLoginError());
            // 2097158 = 0x200006
            All.Add(new gs.online.msg.CBoundRole());
            // 2097159 = 0x200007
            All.Add(new gs.online.msg.SBoundRole());
            // 2097160 = 0x200008
            All.Add(new gs.online.msg.CLogoffAcount());
            // 2097161 = 0x200009
            All.Add(new gs.online.msg.KeepLive());
            // 2097162 = 0x20000a
            All.Add(new gs.online.msg.SAlert());
            // The gm entry comes between the online and role groups. Its class and type code are
            // not defined in this document, so only its position in All is fixed here.
            All.Add(new gs.gm.msg.CGMCommand());
            // In the role group, the code's low bits match the zero-based position within the
            // group for every code given here. SRoleInfo is position 0. CChangeHead is the sixth
            // entry, so position 5 gives 0x400005. CChangeRoleInfo is position 8 (0x400008),
            // COpenShareGame is 14 (0x40000e) and CShareGame is 16 (0x400010). Inserting a role
            // entry before one of these would shift the positions, so they would no longer line up
            // with the fixed values returned by getType.
            All.Add(new gs.role.msg.SRoleInfo());
            All.Add(new gs.role.msg.SIsGmChange());
            All.Add(new gs.role.msg.SRobotBattleLandChange());
            All.Add(new gs.role.msg.CUploadGPS());
            All.Add(new gs.role.msg.SChangeError());
            // 4194309 = 0x400005
            All.Add(new gs.role.msg.CChangeHead());
            All.Add(new gs.role.msg.SHeadChange());
            All.Add(new gs.role.msg.SHaveHeadIdChange());
            // 4194312 = 0x400008
            All.Add(new gs.role.msg.CChangeRoleInfo());
            All.Add(new gs.role.msg.SChangeRoleInfo());
            All.Add(new gs.role.msg.SDiamondChange());
            All.Add(new gs.role.msg.SGoldChange());
            All.Add(new gs.role.msg.STotalBattleNumChange());
            All.Add(new gs.role.msg.SOpenVoice());
            // 4194318 = 0x40000e
            All.Add(new gs.role.msg.COpenShareGame());
            All.Add(new gs.role.msg.SOpenShareGame());
            // 4194320 = 0x400010
            All.Add(new gs.role.msg.CShareGame());
            All.Add(new gs.role.msg.SShareGame());
            All.Add(new gs.role.msg.CUploadArea());
            All.Add(new gs.shop.msg.CBuyItem());
            All.Add(new gs.shop.msg.SBuyItem());
            All.Add(new gs.shop.msg.CGetCardAward());
            All.Add(new gs.shop.msg.SGetCardAward());
            All.Add(new gs.shop.msg.SCardTimeChange());
            All.Add(new gs.shop.msg.SShopInfo());
            All.Add(new gs.shop.msg.CUseShop());
            All.Add(new gs.shop.msg.SUseShop());
            All.Add(new gs.shop.msg.CUnloadShop());
            All.Add(new gs.shop.msg.SUnloadShop());
            All.Add(new gs.shop.msg.SRoleResChange());
            All.Add(new gs.shop.msg.SRoleSuitChange());
            All.Add(new gs.shop.msg.SFragmentChange());
            All.Add(new gs.shop.msg.CCompound());
            All.Add(new gs.shop.msg.SCompound());
            All.Add(new gs.shop.msg.CUpLevel());
            All.Add(new gs.shop.msg.SUpLevel());
            // 6291456 = 0x600000
            All.Add(new gs.rank.msg.CRankList());
            // 6291457 = 0x600001
            All.Add(new gs.rank.msg.SRankList());
            // 6291458 = 0x600002
            All.Add(new gs.rank.msg.CFriendRankList());
            // 6291459 = 0x600003
            All.Add(new gs.rank.msg.SFriendRankList());
            // 6291460 = 0x600004
            All.Add(new gs.rank.msg.CYesterFlower());
            // 6291461 = 0x600005
            All.Add(new gs.rank.msg.SYesterFlower());
            // 6291462 = 0x600006
            All.Add(new gs.rank.msg.CFameFlower());
            // 6291463 = 0x600007
            All.Add(new gs.rank.msg.SFameFlower());
            All.Add(new gs.battle.msg.CClickBattle());
            All.Add(new gs.battle.msg.SClickBattle());
            All.Add(new gs.battle.msg.SLoginConnectBattle());
            All.Add(new gs.battle.msg.CRobotXianShiBattleEndData());
            All.Add(new gs.battle.msg.CEndlessBattleEndData());
            All.Add(new gs.battle.msg.CRobotQuandiMax());
            All.Add(new gs.rolespace.msg.SMyRoleSpace());
            All.Add(new gs.rolespace.msg.COpenRoleSpace());
            All.Add(new gs.rolespace.msg.SOpenRoleSpace());
            All.Add(new gs.rolespace.msg.CGiveGift());
            All.Add(new gs.rolespace.msg.SGiveGift());
            All.Add(new gs.rolespace.msg.SReceiveGift());
            All.Add(new gs.rolespace.msg.COpenInterest());
            All.Add(new gs.rolespace.msg.SOpenInterest());
            All.Add(new gs.rolespace.msg.CChangeInterest());
            All.Add(new gs.rolespace.msg.SChangeInterest());
            // This CChangeHead is in the rolespace namespace and is a different class from
            // gs.role.msg.CChangeHead added earlier. Both are registered as separate entries, and
            // the fully qualified names keep them apart.
            All.Add(new gs.rolespace.msg.CChangeHead());
            All.Add(new gs.rolespace.msg.SChangeHead());
            All.Add(new gs.rolespace.msg.SLevelChange());
            All.Add(new gs.rolespace.msg.SCharmChange());
            All.Add(new gs.rolespace.msg.CChangeInfo());
            All.Add(new gs.rolespace.msg.SChangeInfo());
            All.Add(new gs.rolespace.msg.CUpLoadPhoto());
            All.Add(new gs.rolespace.msg.SUpLoadPhoto());
            All.Add(new gs.rolespace.msg.CLookMyGift());
            All.Add(new gs.rolespace.msg.SLookMyGift());
            All.Add(new gs.rolespace.msg.SPhotoCheckStatus());
            All.Add(new gs.friends.msg.SFriendInfo());
            All.Add(new gs.friends.msg.SFansAdd());
            All.Add(new gs.friends.msg.SFansCut());
            All.Add(new gs.friends.msg.SNewFans());
            All.Add(new gs.friends.msg.CClearNewFans());
            All.Add(new gs.friends.msg.SOnlineStatus());
            All.Add(new gs.friends.msg.CCare());
            All.Add(new gs.friends.msg.SCare());
            All.Add(new gs.friends.msg.CCareCancel());
            All.Add(new gs.friends.msg.SCareCancel());
            All.Add(new gs.friends.msg.CBlack());
            All.Add(new gs.friends.msg.SBlack());
            All.Add(new gs.friends.msg.CBlackDelete());
            All.Add(new gs.friends.msg.SBlackDelete());
            All.Add(new gs.friends.msg.SFriendError());
            All.Add(new gs.friends.msg.CChangeRename());
            All.Add(new gs.friends.msg.SChangeRename());
            All.Add(new gs.friends.msg.CSearchByRoleId());
            All.Add(new gs.friends.msg.SSearchByRoleId());
            All.Add(new gs.chat.msg.CQueryInfo());
            All.Add(new gs.chat.msg.SQueryInfo());
            All.Add(new gs.chat.msg.CQueryInfos());
            All.Add(new gs.chat.msg.SQueryInfos());
            All.Add(new gs.chat.msg.SReceiveChat());
            All.Add(new gs.chat.msg.CYetReceiveChat());
            All.Add(new gs.chat.msg.CSendMsg());
            All.Add(new gs.chat.msg.SSendMsg());
            All.Add(new gs.chat.msg.SChatError());
            All.Add(new gs.chat.msg.CRequstOfflineChat());
            All.Add(new gs.gps.msg.CFindNearRole());
            All.Add(new gs.gps.msg.SFindNearRole());
            All.Add(new gs.gps.msg.CShake());
            All.Add(new gs.gps.msg.SShake());
            All.Add(new gs.gps.msg.CRadarOpen());
            All.Add(new gs.gps.msg.CRadarClose());
            All.Add(new gs.gps.msg.SRadarAddRole());
            All.Add(new gs.gps.msg.SRadarCutRole());
            All.Add(new gs.box.msg.CBoxInfo());
            All.Add(new gs.box.msg.SBoxInfo());
            All.Add(new gs.box.msg.CUnlockBox());
            All.Add(new gs.box.msg.SUnlockBox());
            All.Add(new gs.box.msg.CFastUnlock());
            All.Add(new gs.box.msg.SFastUnlock());
            All.Add(new gs.box.msg.COpenBox());
            All.Add(new gs.box.msg.SOpenBox());
            All.Add(new gs.box.msg.SAddBox());
            All.Add(new gs.box.msg.SOpenBoxExp());
            All.Add(new gs.box.msg.SBoxError());
            All.Add(new gs.box.msg.CBuyBox());
            All.Add(new gs.box.msg.SBuyBox());
            All.Add(new gs.box.msg.SBattleDropBox());
            All.Add(new gs.stat.msg.CLookPhoto());
            All.Add(new gs.stat.msg.SLookPhoto());
            All.Add(new gs.stat.msg.CBattlePhoto());
            All.Add(new gs.stat.msg.SRobotStatLand());
            All.Add(new gs.setting.msg.SSetingInfo());
            All.Add(new gs.setting.msg.CSetChat());
            All.Add(new gs.setting.msg.SSetChat());
            All.Add(new gs.mail.msg.SMailInfo());
            All.Add(new gs.mail.msg.CGetMailReward());
            All.Add(new gs.mail.msg.SGetMailReward());
            All.Add(new gs.mail.msg.CReadMail());
            All.Add(new gs.mail.msg.SAddmail());
            All.Add(new gs.mail.msg.CGetAllMailReward());
            All.Add(new gs.mail.msg.SGetAllMailReward());
            All.Add(new gs.mail.msg.CDeletaAllReaded());
            All.Add(new gs.mail.msg.SDeletaAllReaded());
            All.Add(new gs.zhibo.msg.CManitoZhibo());
            All.Add(new gs.zhibo.msg.SManitoZhibo());
            All.Add(new gs.zhibo.msg.CPopularZhibo());
            All.Add(new gs.zhibo.msg.SPopularZhibo());
            All.Add(new gs.zhibo.msg.CWatchRoom());
            All.Add(new gs.zhibo.msg.SWatchRoom());
            All.Add(new gs.zhibo.msg.SWatchError());
        }

        /// <summary>
        /// The static field initializer runs before the static constructor body, so All already
        /// holds an empty list when the Add calls execute. The field is public, static and not
        /// readonly, so other code can add to it or replace it after registration.
        /// </summary>
        public static List<Message> All = new List<Message>();
    }
}

namespace gs.online.msg
{

	/// <summary>
	/// Login request carrying a relogin flag and four strings. The wire layout is bool, account,
	/// sessionKey, name, version, in that order.
	/// </summary>
	public class CAutoLoginRole : Message
	{
		/// <summary>
		/// Each message class declares its own Handler delegate type taking that exact class, so a
		/// callback never needs to cast the message.
		/// </summary>
		public delegate void Handler(CAutoLoginRole msg);
		/// <summary>
		/// The handler is static, so every instance of this message type shares one callback.
		/// Assigning with = replaces whatever was set before, while += chains extra callbacks onto
		/// the multicast delegate.
		/// </summary>
		public static Handler handler;
		public bool reLogin;
		public string account = System.String.Empty;
		public string sessionKey = System.String.Empty;
		public string name = System.String.Empty;
		public string version = System.String.Empty;


		/// <summary>
		/// handle passes this instance to the registered callback. If no callback is set, the
		/// message is ignored without any error.
		/// </summary>
		public override void handle()
		{
			// This null check keeps a message that arrives before any handler is assigned from
			// throwing a NullReferenceException.
			if (handler != null)
			{
				handler(this);
			}
		}

		// 2097153 = 0x200001;
		public override int getType()
		{
			return 2097153;
		}

		/// <summary>
		/// Fields are pushed in declaration order. unmarshal must pop the same types in the same
		/// order, or every later field would be read from the wrong bytes.
		/// </summary>
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(reLogin);
			oc.push(account);
			oc.push(sessionKey);
			oc.push(name);
			oc.push(version);
			return oc;
		}

		/// <summary>
		/// This mirrors marshal exactly: one pop_bool followed by four pop_string calls. The same
		/// oc is returned so calls can be chained.
		/// </summary>
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			reLogin = oc.pop_bool();
			account = oc.pop_string();
			sessionKey = oc.pop_string();
			name = oc.pop_string();
			version = oc.pop_string();
			return oc;
		}

	}

	/// <summary>
	/// Visitor login identifies the device by phoneID instead of an account and sessionKey. Its
	/// layout is bool, phoneID, version.
	/// </summary>
	public class CAutoLoginVisitor : Message
	{
		public delegate void Handler(CAutoLoginVisitor msg);
		public static Handler handler;
		public bool reLogin;
		public string phoneID = System.String.Empty;
		public string version = System.String.Empty;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 2097152 = 0x200000;
		public override int getType()
		{
			return 2097152;
		}

		/// <summary>
		/// Three values go out. With a fresh instance they are false followed by two empty strings,
		/// because the string fields start as String.Empty rather than null.
		/// </summary>
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(reLogin);
			oc.push(phoneID);
			oc.push(version);
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			reLogin = oc.pop_bool();
			phoneID = oc.pop_string();
			version = oc.pop_string();
			return oc;
		}

	}

	/// <summary>
	/// Same four strings as CAutoLoginRole, in the same order, but with no leading reLogin bool.
	/// The two layouts are therefore not interchangeable.
	/// </summary>
	public class CBoundRole : Message
	{
		public delegate void Handler(CBoundRole msg);
		public static Handler handler;
		public string account = System.String.Empty;
		public string sessionKey = System.String.Empty;
		public string name = System.String.Empty;
		public string version = System.String.Empty;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 2097158 = 0x200006;
		public override int getType()
		{
			return 2097158;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(account);
			oc.push(sessionKey);
			oc.push(name);
			oc.push(version);
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			account = oc.pop_string();
			sessionKey = oc.pop_string();
			name = oc.pop_string();
			version = oc.pop_string();
			return oc;
		}

	}

	/// <summary>
	/// This message has no fields, so marshal and unmarshal return oc untouched. The message is
	/// fully described by its type code 0x200008.
	/// </summary>
	public class CLogoffAcount : Message
	{
		public delegate void Handler(CLogoffAcount msg);
		public static Handler handler;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 2097160 = 0x200008;
		public override int getType()
		{
			return 2097160;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			return oc;
		}

	}

	/// <summary>
	/// Another fieldless message. Its only content is the type code 0x200009 returned by getType.
	/// </summary>
	public class KeepLive : Message
	{
		public delegate void Handler(KeepLive msg);
		public static Handler handler;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 2097161 = 0x200009;
		public override int getType()
		{
			return 2097161;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			return oc;
		}

	}

	/// <summary>
	/// Carries a single string. With a fresh instance it marshals as an empty string.
	/// </summary>
	public class SAlert : Message
	{
		public delegate void Handler(SAlert msg);
		public static Handler handler;
		public string str = System.String.Empty;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 2097162 = 0x20000a;
		public override int getType()
		{
			return 2097162;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(str);
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			str = oc.pop_string();
			return oc;
		}

	}

	/// <summary>
	/// Reply to CBoundRole. An int result code leads, followed by three of the four strings
	/// CBoundRole sends; version is not echoed back.
	/// </summary>
	public class SBoundRole : Message
	{
		public delegate void Handler(SBoundRole msg);
		public static Handler handler;
		/// <summary>
		/// Named values for the code field. Nothing in this class checks that a decoded code is one
		/// of them, and an unset code is 0, which matches neither.
		/// </summary>
		public const int SUCCESS = 1;
		public const int Fail = 2;
		public int code;
		public string account = System.String.Empty;
		public string sessionKey = System.String.Empty;
		public string name = System.String.Empty;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 2097159 = 0x200007;
		public override int getType()
		{
			return 2097159;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(code);
			oc.push(account);
			oc.push(sessionKey);
			oc.push(name);
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			code = oc.pop_int();
			account = oc.pop_string();
			sessionKey = oc.pop_string();
			name = oc.pop_string();
			return oc;
		}

	}

	/// <summary>
	/// Carries one bool. A fresh instance sends false.
	/// </summary>
	public class SIsCreateRole : Message
	{
		public delegate void Handler(SIsCreateRole msg);
		public static Handler handler;
		public bool isNewRole;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 2097155 = 0x200003;
		public override int getType()
		{
			return 2097155;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(isNewRole);
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			isNewRole = oc.pop_bool();
			return oc;
		}

	}

	public class SLoginError : Message
	{
		public delegate void Handler(SLoginError msg);
		public static Handler handler;
		/// <summary>
		/// Named values for code, numbered 1 through 6. An instance whose code was never set sends
		/// 0, which is not one of these values.
		/// </summary>
		public const int NOT_THE_ROLE = 1;
		public const int ACCOUNT_SPECIAL_CHARACTER = 2;
		public const int ACCOUNT_TOO_SHORT = 3;
		public const int ACCOUNT_TOO_LONG = 4;
		public const int VERSION_error = 5;
		public const int FORBID = 6;
		public int code;
		/// <summary>
		/// A second int sent after code. It is pushed and popped in that order, and nothing here
		/// gives it a meaning tied to any particular code.
		/// </summary>
		public int param;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 2097157 = 0x200005;
		public override int getType()
		{
			return 2097157;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(code);
			oc.push(param);
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			code = oc.pop_int();
			param = oc.pop_int();
			return oc;
		}

	}

	/// <summary>
	/// Fieldless server message. marshal and unmarshal leave oc unchanged.
	/// </summary>
	public class SLoginFinished : Message
	{
		public delegate void Handler(SLoginFinished msg);
		public static Handler handler;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 2097156 = 0x200004;
		public override int getType()
		{
			return 2097156;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			return oc;
		}

	}

	/// <summary>
	/// Two ints, serverId then createTime. createTime is a 32-bit int, the same width as the other
	/// int fields here.
	/// </summary>
	public class SRoleServerInfo : Message
	{
		public delegate void Handler(SRoleServerInfo msg);
		public static Handler handler;
		public int serverId;
		public int createTime;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 2097154 = 0x200002;
		public override int getType()
		{
			return 2097154;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(serverId);
			oc.push(createTime);
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			serverId = oc.pop_int();
			createTime = oc.pop_int();
			return oc;
		}

	}
};

namespace gs.rank.msg
{

	/// <summary>
	/// Fieldless request, code 0x600006. The matching reply SFameFlower uses the next code,
	/// 0x600007.
	/// </summary>
	public class CFameFlower : Message
	{
		public delegate void Handler(CFameFlower msg);
		public static Handler handler;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 6291462 = 0x600006;
		public override int getType()
		{
			return 6291462;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			return oc;
		}

	}

	/// <summary>
	/// Same wire layout as CRankList, rankType then timeType, but under code 0x600002 instead of
	/// 0x600000.
	/// </summary>
	public class CFriendRankList : Message
	{
		public delegate void Handler(CFriendRankList msg);
		public static Handler handler;
		public int rankType;
		public int timeType;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 6291458 = 0x600002;
		public override int getType()
		{
			return 6291458;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(rankType);
			oc.push(timeType);
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			rankType = oc.pop_int();
			timeType = oc.pop_int();
			return oc;
		}

	}

	/// <summary>
	/// rankType and timeType are sent as plain ints. Nothing in these classes ties them to the
	/// constants in EnumRankType or EnumTimeType.
	/// </summary>
	public class CRankList : Message
	{
		public delegate void Handler(CRankList msg);
		public static Handler handler;
		public int rankType;
		public int timeType;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 6291456 = 0x600000;
		public override int getType()
		{
			return 6291456;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(rankType);
			oc.push(timeType);
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			rankType = oc.pop_int();
			timeType = oc.pop_int();
			return oc;
		}

	}

	/// <summary>
	/// Fieldless request, code 0x600004, answered by SYesterFlower at 0x600005.
	/// </summary>
	public class CYesterFlower : Message
	{
		public delegate void Handler(CYesterFlower msg);
		public static Handler handler;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 6291460 = 0x600004;
		public override int getType()
		{
			return 6291460;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			return oc;
		}

	}

	/// <summary>
	/// A holder for constants only. Its marshal and unmarshal write and read nothing, so pushing an
	/// instance adds no bytes.
	/// </summary>
	public class EnumRankType : Share.Marshal
	{
		public const int Role2Robot_KillNum = 1;
		public const int Role2Robot_OccupyLand = 2;
		public const int Role2Role_KillNum = 3;
		public const int Role2Role_OccupyLand = 4;
		public const int Charm = 5;
		public const int Fans = 6;
		public const int BattleLevel = 7;

		public Share.Octets marshal(Share.Octets oc)
		{
			return oc;
		}

		public Share.Octets unmarshal(Share.Octets oc)
		{
			return oc;
		}

	}

	/// <summary>
	/// Like EnumRankType, this class carries only constants and adds nothing to the stream.
	/// </summary>
	public class EnumTimeType : Share.Marshal
	{
		/// <summary>
		/// None equals the default value of an int field, so a timeType that was never set goes out
		/// as None.
		/// </summary>
		public const int None = 0;
		public const int Day = 1;
		public const int Week = 2;
		public const int Month = 3;
		public const int Total = 4;

		public Share.Octets marshal(Share.Octets oc)
		{
			return oc;
		}

		public Share.Octets unmarshal(Share.Octets oc)
		{
			return oc;
		}

	}

	/// <summary>
	/// A month, a day and one PlayerOne record. The player is nested directly after the two ints.
	/// </summary>
	public class FameFlower : Share.Marshal
	{
		public int month;
		public int day;
		/// <summary>
		/// info is created up front because unmarshal reads into this existing instance through
		/// oc.pop(info) rather than assigning a new one.
		/// </summary>
		public PlayerOne info = new PlayerOne();


		public Share.Octets marshal(Share.Octets oc)
		{
			oc.push(month);
			oc.push(day);
			// The nested PlayerOne is written in place, so its four fields follow day directly in
			// the stream.
			oc.push(info);
			return oc;
		}

		public Share.Octets unmarshal(Share.Octets oc)
		{
			month = oc.pop_int();
			day = oc.pop_int();
			oc.pop(info);
			return oc;
		}

	}

	/// <summary>
	/// One ranking row made of a full BasicRoleInfo plus an int.
	/// </summary>
	public class OneRankInfo : Share.Marshal
	{
		public int curBetter;
		public gs.role.msg.BasicRoleInfo roleInfo = new gs.role.msg.BasicRoleInfo();


		public Share.Octets marshal(Share.Octets oc)
		{
			// The wire order is roleInfo then curBetter, the reverse of the field declaration
			// order. marshal and unmarshal, not the declarations, define the layout.
			oc.push(roleInfo);
			oc.push(curBetter);
			return oc;
		}

		public Share.Octets unmarshal(Share.Octets oc)
		{
			oc.pop(roleInfo);
			curBetter = oc.pop_int();
			return oc;
		}

	}

	/// <summary>
	/// A compact player record, smaller than BasicRoleInfo. Its layout is long roleId, name, int
	/// sex, photo_vision.
	/// </summary>
	public class PlayerOne : Share.Marshal
	{
		public long roleId;
		public string name = System.String.Empty;
		public int sex;
		public string photo_vision = System.String.Empty;
		public PlayerOne()
		{
		}

		public Share.Octets marshal(Share.Octets oc)
		{
			// roleId is a 64-bit long and must be read back with pop_long. Reading it with pop_int
			// would misalign every field after it.
			oc.push(roleId);
			oc.push(name);
			oc.push(sex);
			oc.push(photo_vision);
			return oc;
		}

		public Share.Octets unmarshal(Share.Octets oc)
		{
			roleId = oc.pop_long();
			name = oc.pop_string();
			sex = oc.pop_int();
			photo_vision = oc.pop_string();
			return oc;
		}

	}

	/// <summary>
	/// A variable-length list of FameFlower records prefixed by their count.
	/// </summary>
	public class SFameFlower : Message
	{
		public delegate void Handler(SFameFlower msg);
		public static Handler handler;
		public System.Collections.Generic.List<FameFlower> list = new System.Collections.Generic.List<FameFlower>();


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 6291463 = 0x600007;
		public override int getType()
		{
			return 6291463;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			// The count goes first as an int so the reader knows how many elements follow. For two
			// entries, the stream holds 2 and then each element's month, day and PlayerOne fields
			// in turn.
			oc.push(list.Count);
			foreach (FameFlower e in list)
			{
				oc.push(e);
			}
			return oc;
		}

		/// <summary>
		/// unmarshal creates a new element for each counted entry and appends it to list. It never
		/// clears list first, so decoding into an instance that already has entries adds to them. A
		/// count of zero or less leaves list unchanged.
		/// </summary>
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			int n1 = oc.pop_int();
			for (int i1=0; i1<n1; ++i1)
			{
				FameFlower v1;
				v1 = new FameFlower();
				oc.pop(v1);
				list.Add(v1);
			}
			return oc;
		}

	}

	/// <summary>
	/// rankType and timeType come first, then the count-prefixed list of OneRankInfo rows.
	/// </summary>
	public class SFriendRankList : Message
	{
		public delegate void Handler(SFriendRankList msg);
		public static Handler handler;
		public int rankType;
		public int timeType;
		public System.Collections.Generic.List<OneRankInfo> list = new System.Collections.Generic.List<OneRankInfo>();


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 6291459 = 0x600003;
		public override int getType()
		{
			return 6291459;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(rankType);
			oc.push(timeType);
			oc.push(list.Count);
			foreach (OneRankInfo e in list)
			{
				oc.push(e);
			}
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			rankType = oc.pop_int();
			timeType = oc.pop_int();
			// The element count is read only after the two leading ints, matching marshal, which
			// pushes list.Count after timeType.
			int n2 = oc.pop_int();
			for (int i2=0; i2<n2; ++i2)
			{
				OneRankInfo v2;
				v2 = new OneRankInfo();
				oc.pop(v2);
				list.Add(v2);
			}
			return oc;
		}

	}

	/// <summary>
	/// Like SFriendRankList but followed by one trailing SelfRankInfo.
	/// </summary>
	public class SRankList : Message
	{
		public delegate void Handler(SRankList msg);
		public static Handler handler;
		public int rankType;
		public int timeType;
		public System.Collections.Generic.List<OneRankInfo> list = new System.Collections.Generic.List<OneRankInfo>();
		public SelfRankInfo self = new SelfRankInfo();


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 6291457 = 0x600001;
		public override int getType()
		{
			return 6291457;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(rankType);
			oc.push(timeType);
			oc.push(list.Count);
			foreach (OneRankInfo e in list)
			{
				oc.push(e);
			}
			// self is written after the last list element. A reader can only reach it after
			// decoding exactly Count rows, so the count must match the rows actually pushed.
			oc.push(self);
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			rankType = oc.pop_int();
			timeType = oc.pop_int();
			int n3 = oc.pop_int();
			for (int i3=0; i3<n3; ++i3)
			{
				OneRankInfo v3;
				v3 = new OneRankInfo();
				oc.pop(v3);
				list.Add(v3);
			}
			// self is filled in place, after the loop has consumed all n3 rows.
			oc.pop(self);
			return oc;
		}

	}

	/// <summary>
	/// A count-prefixed list of PlayerOne records. Like the other lists, unmarshal appends to list
	/// rather than replacing it.
	/// </summary>
	public class SYesterFlower : Message
	{
		public delegate void Handler(SYesterFlower msg);
		public static Handler handler;
		public System.Collections.Generic.List<PlayerOne> list = new System.Collections.Generic.List<PlayerOne>();


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 6291461 = 0x600005;
		public override int getType()
		{
			return 6291461;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(list.Count);
			foreach (PlayerOne e in list)
			{
				oc.push(e);
			}
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			int n4 = oc.pop_int();
			for (int i4=0; i4<n4; ++i4)
			{
				PlayerOne v4;
				v4 = new PlayerOne();
				oc.pop(v4);
				list.Add(v4);
			}
			return oc;
		}

	}

	/// <summary>
	/// A single int. In SRankList it is sent after the list of rows.
	/// </summary>
	public class SelfRankInfo : Share.Marshal
	{
		public int curBetter;


		public Share.Octets marshal(Share.Octets oc)
		{
			oc.push(curBetter);
			return oc;
		}

		public Share.Octets unmarshal(Share.Octets oc)
		{
			curBetter = oc.pop_int();
			return oc;
		}

	}
};

namespace gs.role.msg
{

	/// <summary>
	/// Full role record of nine fields, nested inside OneRankInfo. The layout is long, two strings,
	/// four ints, a bool and a string.
	/// </summary>
	public class BasicRoleInfo : Share.Marshal
	{
		public long roleId;
		public string name = System.String.Empty;
		public string photo_vision = System.String.Empty;
		public int headId;
		public int head_frame;
		public int sex;
		public int age;
		public bool isVisitor;
		public string province = System.String.Empty;

		public BasicRoleInfo()
		{
		}

		public Share.Octets marshal(Share.Octets oc)
		{
			// sex is pushed before age here. CChangeRoleInfo sends them in the opposite order, so
			// the two layouts cannot be read with the same code.
			oc.push(roleId);
			oc.push(name);
			oc.push(photo_vision);
			oc.push(headId);
			oc.push(head_frame);
			oc.push(sex);
			oc.push(age);
			oc.push(isVisitor);
			oc.push(province);
			return oc;
		}

		public Share.Octets unmarshal(Share.Octets oc)
		{
			// Each pop must match the type of the corresponding push. For example, isVisitor is
			// eighth, so pop_bool comes right after four pop_int calls.
			roleId = oc.pop_long();
			name = oc.pop_string();
			photo_vision = oc.pop_string();
			headId = oc.pop_int();
			head_frame = oc.pop_int();
			sex = oc.pop_int();
			age = oc.pop_int();
			isVisitor = oc.pop_bool();
			province = oc.pop_string();
			return oc;
		}

	}

	/// <summary>
	/// Carries a single int headId under code 0x400005.
	/// </summary>
	public class CChangeHead : Message
	{
		public delegate void Handler(CChangeHead msg);
		public static Handler handler;
		public int headId;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 4194309 = 0x400005;
		public override int getType()
		{
			return 4194309;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(headId);
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			headId = oc.pop_int();
			return oc;
		}

	}

	/// <summary>
	/// Sends age then sex, the reverse of their order in BasicRoleInfo.
	/// </summary>
	public class CChangeRoleInfo : Message
	{
		public delegate void Handler(CChangeRoleInfo msg);
		public static Handler handler;
		public int age;
		public int sex;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 4194312 = 0x400008;
		public override int getType()
		{
			return 4194312;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(age);
			oc.push(sex);
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			age = oc.pop_int();
			sex = oc.pop_int();
			return oc;
		}

	}

	/// <summary>
	/// Fieldless request, code 0x40000e. Its marshal and unmarshal leave oc unchanged.
	/// </summary>
	public class COpenShareGame : Message
	{
		public delegate void Handler(COpenShareGame msg);
		public static Handler handler;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 4194318 = 0x40000e;
		public override int getType()
		{
			return 4194318;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			return oc;
		}

	}

	/// <summary>
	/// Fieldless request, code 0x400010. Like the other fieldless messages, it is identified only
	/// by getType.
	/// </summary>
	public class CShareGame : Message
	{
		public delegate void Handler(CShareGame msg);
		public static Handler handler;


		public override void handle()
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		// 4194320 = 0x400010;
		public override int getType()
		{
			return 4194320;
		}

		public override Share.Octets marshal(Share.Octets oc)
		{
			return oc;
		}

		public override Share.Octets unmarshal(Share.Octets oc)
		{
			return oc;
		}

	}
};
