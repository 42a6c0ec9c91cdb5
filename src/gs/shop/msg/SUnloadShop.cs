/*
 * Carries one shop id as a network message. handle passes the message to the static handler when
 * one is assigned, and marshal and unmarshal write and read that id as a single int.
 */
namespace gs.shop.msg
{
    using Net;
    using Share;

    public class SUnloadShop : Message
    {
        public delegate void Handler(SUnloadShop msg);

        /// <summary>
        /// Shared by every instance of this class; while it is null, handle does nothing.
        /// </summary>
        public static Handler handler;


        public int shopId;


        public SUnloadShop()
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
            return 5242889;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(shopId);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            shopId = oc.pop_int();
            return oc;
        }

    }

}
