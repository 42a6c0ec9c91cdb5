/*
 * Writes one mail in a fixed order (id, title, content, send time, read flag, claimed flag, then
 * the reward count and each MailReward), and unmarshal reads that same order back, so the two
 * methods must change together.
 */
using System.Collections.Generic;
using Share;


namespace gs.mail.msg {
    /// <summary>
    /// 一封邮件
    /// </summary>
    public class MailInfo : Marshal {
	    public int id;
	    public string title  = string.Empty;
	    public string content  = string.Empty;
	    /// <summary>
	    /// 发送时间（秒）
	    /// </summary>
	    public int sendTime;
	    public bool isRead;
	    /// <summary>
	    /// 附件已领取
	    /// </summary>
	    public bool isGet;
	    public List<MailReward> rewards  = new List<MailReward>();

        public Octets marshal (Octets oc) {
            oc.push(id);
            oc.push(title);
            oc.push(content);
            oc.push(sendTime);
            oc.push(isRead);
            oc.push(isGet);
            // The count goes ahead of the items so that unmarshal knows how many rewards to read;
            // two rewards give 2, then two type, id and num triples.
            oc.push(rewards.Count);
            foreach(MailReward _v1 in rewards) {
                oc.push(_v1);
            }
            return oc;
        }

        public Octets unmarshal (Octets oc) {
            id = oc.pop_int();
            title = oc.pop_string();
            content = oc.pop_string();
            sendTime = oc.pop_int();
            isRead = oc.pop_bool();
            isGet = oc.pop_bool();
            // Decoded rewards are added after any already in rewards; they are not put in place of
            // them.
            for(int _v1 = 0, _size_1 = oc.pop_int(); _v1 < _size_1; ++_v1) {
                MailReward _v2 = new MailReward();
                oc.pop(_v2);
                rewards.Add(_v2);
            }
            return oc;
        }
    }
}
