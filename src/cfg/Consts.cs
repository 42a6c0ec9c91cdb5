/*
 * Holds global settings as static fields with built-in defaults. Load overwrites every one of
 * these fields from a single record in a binary buffer. Unlike the table loaders, there is no id
 * and no loop: the file is one fixed sequence of values. Code that reads these fields before Load
 * sees the defaults, and after Load it sees the file's values.
 */
using Share;

namespace cfg
{
    /// <summary>
    /// 各种常量的配置
    /// </summary>
    public sealed class Consts
    {
        public const string Path = "cfg.Consts.oc";

       /// <summary>
       /// 聊天消息最小发送时间间隔
       /// </summary>
       public static int CHAT_TIME_SPACE = 60;
       public static int RobotXianshiTime = 300;
       public static int MIN_NAME_LENGTH = 1;
       /// <summary>
       /// 金币图标引用
       /// </summary>
       public static string GOLD_ICON = "common_gold_1";
       /// <summary>
       /// 钻石图标引用
       /// </summary>
       public static string DIAMOND_ICON = "common_gem_1";
       /// <summary>
       /// 礼物一次购入数量上限
       /// </summary>
       public static int GIFT_BUY_MAX = 9999;
       /// <summary>
       /// 聊天语音时长
       /// </summary>
       public static int CHAT_VOICE_MAX_TIME = 60;
       /// <summary>
       /// 微信平台头像(包含微信，QQ)
       /// </summary>
       public static int HEAD_PLATFORM_PHOTO = -2;
       /// <summary>
       /// 邮件保留的最大数量
       /// </summary>
       public static int MAX_MAIL_KEEP_NUM = 99;
       /// <summary>
       /// 月卡id
       /// </summary>
       public static int CARD_MONTH_ID = 25;
       /// <summary>
       /// 默认头像
       /// </summary>
       public static int HEAD_DEFAULT = 1;
       /// <summary>
       /// 魅力等级闲时魅力值增加间隔秒数
       /// </summary>
       public static int XianshiTime = 300;
       /// <summary>
       /// 宝箱最大数
       /// </summary>
       public static int MAX_BOX_NUM = 4;
       public static int DEFULT_RANK_NUM = 100;
       /// <summary>
       /// 聊天缓存消息总个数上限
       /// </summary>
       public static int CHAT_ROLE_MAX_NUM = 20;
       /// <summary>
       /// 周卡id
       /// </summary>
       public static int CARD_WEEK_ID = 24;
       /// <summary>
       /// This field has no initializer, so it is false until Load reads it from the buffer.
       /// </summary>
       public static bool IS_SHOP_RMB_BUY;
       /// <summary>
       /// 魅力太阳
       /// </summary>
       public static string CHARM_SUN = "icon/charm/sun";
       /// <summary>
       /// 单个对象保存的聊天记录条数
       /// </summary>
       public static int CHAT_RECORD_MAX_NUM = 5;
       /// <summary>
       /// CHARM_MOON, CHARM_STAR and CHARM_CROWN default to paths in the same folder as CHARM_SUN.
       /// Load replaces all four with whatever strings the file holds.
       /// </summary>
       public static string CHARM_MOON = "icon/charm/moon";
       public static int MAX_NAME_LENGTH = 12;
       public static string CHARM_STAR = "icon/charm/star";
       /// <summary>
       /// 默认装扮配置
       /// </summary>
       public static int DEFULT_DECORATE_SUIT_ID = -1;
       /// <summary>
       /// 聊天缓存禁言对象数量上限
       /// </summary>
       public static int CHAT_MUTE_MAX_NUM = 20;
       /// <summary>
       /// 年卡id
       /// </summary>
       public static int CARD_YEAR_ID = 26;
       /// <summary>
       /// Threshold2 is declared and read before Threshold1. Each field's position in the file is
       /// fixed by the order of reads in Load, not by its name.
       /// </summary>
       public static int AddLifeMaxHomeAreaThreshold2 = 200;
       /// <summary>
       /// 服务器配置头像
       /// </summary>
       public static int HEAD_SERVER_PHOTO = -1;
       public static string CHARM_CROWN = "icon/charm/crown";
       public static int AddLifeMaxHomeAreaThreshold1 = 100;
       /// <summary>
       /// 聊天缓存数据置顶对象数量上限
       /// </summary>
       public static int CHAT_STICK_MAX_NUM = 5;

       /// <summary>
       /// Reads exactly thirty values in a fixed order that does not follow the field names or any
       /// grouping. The reader has no keys, so the order must match the file exactly; one misplaced
       /// read shifts every later value. Any bytes left after the last read are ignored.
       /// </summary>
       public static void Load(byte[] bytes)
       {
	       Octets oc = new Octets(bytes,bytes.Length);
           CHAT_TIME_SPACE = oc.pop_int();
           RobotXianshiTime = oc.pop_int();
           MIN_NAME_LENGTH = oc.pop_int();
           GOLD_ICON = oc.pop_string();
           DIAMOND_ICON = oc.pop_string();
           GIFT_BUY_MAX = oc.pop_int();
           CHAT_VOICE_MAX_TIME = oc.pop_int();
           HEAD_PLATFORM_PHOTO = oc.pop_int();
           MAX_MAIL_KEEP_NUM = oc.pop_int();
           CARD_MONTH_ID = oc.pop_int();
           HEAD_DEFAULT = oc.pop_int();
           XianshiTime = oc.pop_int();
           MAX_BOX_NUM = oc.pop_int();
           DEFULT_RANK_NUM = oc.pop_int();
           CHAT_ROLE_MAX_NUM = oc.pop_int();
           CARD_WEEK_ID = oc.pop_int();
           // This is the only boolean in the sequence, between CARD_WEEK_ID and CHARM_SUN, and its
           // position matters as much as that of the ints around it.
           IS_SHOP_RMB_BUY = oc.pop_bool();
           CHARM_SUN = oc.pop_string();
           CHAT_RECORD_MAX_NUM = oc.pop_int();
           CHARM_MOON = oc.pop_string();
           MAX_NAME_LENGTH = oc.pop_int();
           CHARM_STAR = oc.pop_string();
           DEFULT_DECORATE_SUIT_ID = oc.pop_int();
           CHAT_MUTE_MAX_NUM = oc.pop_int();
           CARD_YEAR_ID = oc.pop_int();
           AddLifeMaxHomeAreaThreshold2 = oc.pop_int();
           HEAD_SERVER_PHOTO = oc.pop_int();
           CHARM_CROWN = oc.pop_string();
           AddLifeMaxHomeAreaThreshold1 = oc.pop_int();
           CHAT_STICK_MAX_NUM = oc.pop_int();
       }

    }
}
