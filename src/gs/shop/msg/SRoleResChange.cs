/*
 * Carries two ints, flagId then cfgId, and hands decoded instances to the static handler.
 * SRoleSuitChange has the identical layout and differs only in getType.
 */
namespace gs.shop.msg
{
    using Net;
    using Share;

    public class SRoleResChange : Message
    {
        public delegate void Handler(SRoleResChange msg);

        public static Handler handler;


        public int flagId;
        public int cfgId;


        public SRoleResChange()
        {
        }

        public override void handle()
        {
            if (handler != null)
            {
                handler(this);
            }
        }

        public override int getType()
        {
            return 5242890;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(flagId);
            oc.push(cfgId);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            // Order must match marshal, flagId first. Both are ints, so a swap would go undetected
            // and exchange the two values.
            flagId = oc.pop_int();
            cfgId = oc.pop_int();
            return oc;
        }

    }

}
