/*
 * A nested record rather than a message. It implements Marshal so SLookPhoto can push and pop it
 * inside a list, and it encodes a BasicRoleInfo followed by three ints in a fixed order.
 */
namespace gs.stat.msg
{
    using Net;
    using Share;
    using gs.role.msg;

    public class LookPhotoRole : Marshal
    {
        /// <summary>
        /// Created up front because unmarshal fills it in place through oc.pop instead of assigning
        /// a new object.
        /// </summary>
        public BasicRoleInfo roleInfo = new BasicRoleInfo();

        public int lookTimes;
        public int beLookTimes;
        public int lastBattleTime;


        public Octets marshal(Octets oc)
        {
            oc.push(roleInfo);
            oc.push(lookTimes);
            oc.push(beLookTimes);
            oc.push(lastBattleTime);
            return oc;
        }

        public Octets unmarshal(Octets oc)
        {
            // roleInfo must be read first, since marshal writes it before the three ints.
            oc.pop(roleInfo);
            lookTimes = oc.pop_int();
            beLookTimes = oc.pop_int();
            lastBattleTime = oc.pop_int();
            return oc;
        }


    }


}
