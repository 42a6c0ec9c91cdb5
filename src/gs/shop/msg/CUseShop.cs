/*
 * Transfers one int shop id and forwards decoded instances to the static handler. Its payload is
 * identical in shape to CBuyItem's and the other single-int shop messages.
 */
namespace gs.shop.msg
{
    using Net;
    using Share;

    public class CUseShop : Message
    {
        public delegate void Handler(CUseShop msg);

        public static Handler handler;


        public int shopId;


        public CUseShop()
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
            return 5242886;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(shopId);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            // Mirrors marshal exactly; the int is the sole field, so the stream position after
            // this is just past it.
            shopId = oc.pop_int();
            return oc;
        }

    }

}
