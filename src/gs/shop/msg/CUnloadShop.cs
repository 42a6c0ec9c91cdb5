/*
 * Sends a single int shop id and dispatches each decoded instance to the static handler. The
 * layout matches the other one-int shop messages, and only the type number distinguishes it.
 */
namespace gs.shop.msg
{
    using Net;
    using Share;

    public class CUnloadShop : Message
    {
        public delegate void Handler(CUnloadShop msg);

        public static Handler handler;


        public int shopId;


        public CUnloadShop()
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
            return 5242888;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(shopId);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            // Popped as an int to match push(int) in marshal. A different width here would shift
            // every later read in the stream.
            shopId = oc.pop_int();
            return oc;
        }

    }

}
