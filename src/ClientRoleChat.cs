/*
 * Holds the messages exchanged with one partner, the unread count and the time of the last
 * message, and serializes them for ClientChatRecord's file. AddMsg inserts time tips between
 * messages that are far apart, and marshal keeps only the newest messages.
 */
using System.Collections.Generic;
using Share;
using gs.chat.msg;

/// <summary>
/// 与一个角色的聊天记录
/// </summary>
public class ClientRoleChat : Marshal
{
    //未读条数
    public int newNum;
    //最后一条消息的时间，没有消息时为int.MaxValue
    public int lastTime = int.MaxValue;
    private readonly List<ClientRoleChatOne> _msgs = new List<ClientRoleChatOne>();

    public List<ClientRoleChatOne> getMsgs()
    {
        return _msgs;
    }

    public void AddMsg(ClientRoleChatOne msg)
    {
        //距上一条消息超过CHAT_TIME_SPACE秒时先插入时间提示
        if (lastTime == int.MaxValue || msg.sendTime - lastTime >= cfg.Consts.CHAT_TIME_SPACE)
        {
            var tip = new ClientRoleChatOne();
            tip.type = (int)ChatTipEnum.tip_time;
            tip.sendTime = msg.sendTime;
            _msgs.Add(tip);
        }
        _msgs.Add(msg);
        lastTime = msg.sendTime;
    }

    //只保存最后CHAT_RECORD_MAX_NUM条消息（连同它前面的时间提示）
    public Octets marshal(Octets oc)
    {
        int start = _msgs.Count;
        // Walks back from the end counting only real messages, then takes one time tip just before
        // them. E.g. limit 1 with [tip, a, tip, b] stops at b and then steps back to its tip, so
        // tip and b are saved.
        for (int n = 0; start > 0 && n < cfg.Consts.CHAT_RECORD_MAX_NUM; )
        {
            start--;
            if (_msgs[start].type != (int)ChatTipEnum.tip_time)
                n++;
        }
        if (start > 0 && _msgs[start - 1].type == (int)ChatTipEnum.tip_time)
            start--;
        oc.push(newNum);
        oc.push(lastTime);
        oc.push(_msgs.Count - start);
        for (int i = start; i < _msgs.Count; i++)
            oc.push(_msgs[i]);
        return oc;
    }

    public Octets unmarshal(Octets oc)
    {
        newNum = oc.pop_int();
        // lastTime is read back as stored, so a record with no messages stays at int.MaxValue.
        lastTime = oc.pop_int();
        for (int i = 0, n = oc.pop_int(); i < n; i++)
        {
            var one = new ClientRoleChatOne();
            oc.pop(one);
            _msgs.Add(one);
        }
        return oc;
    }
}
