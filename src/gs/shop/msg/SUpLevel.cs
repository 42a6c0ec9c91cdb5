/*
 * Has the same shape as SUnloadShop but returns a different fixed type code. marshal pushes one
 * int shop id, unmarshal pops it, and handle forwards the message to the static handler if one is
 * set.
 */
namespace gs.shop.msg
{
    using Net;
    using Share;

    public class SUpLevel : Message
    {
        public delegate void Handler(SUpLevel msg);

        public static Handler handler;


        public int shopId;


        public SUpLevel()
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
            return 5242896;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(shopId);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            // Reads exactly one int, which matches the single push in marshal.
            shopId = oc.pop_int();
            return oc;
        }

    }

}
