/// <summary>
/// 聊天记录条目类型，与ClientRoleChatOne.type的取值一致
/// </summary>
public enum ChatTipEnum
{
    tip_mybom = 1,   //自己发的
    tip_toOther = 2, //对方发的
    tip_time = 3,    //时间提示
    tip_sys = 4,     //系统提示
}
