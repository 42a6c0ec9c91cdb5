/*
 * Writes one attachment as three ints, type, id and num, and reads them back in that order;
 * MailInfo sends a count and then one of these for each reward.
 */
using Share;


namespace gs.mail.msg {
    /// <summary>
    /// 邮件附件的一项：type为cfg.DropType（金币、钻石、碎片、物品），id为碎片或物品的配置id
    /// </summary>
    public class MailReward : Marshal {
	    public int type;
	    public int id;
	    public int num;

        public Octets marshal (Octets oc) {
            oc.push(type);
            oc.push(id);
            oc.push(num);
            return oc;
        }

        public Octets unmarshal (Octets oc) {
            type = oc.pop_int();
            id = oc.pop_int();
            num = oc.pop_int();
            return oc;
        }
    }
}
