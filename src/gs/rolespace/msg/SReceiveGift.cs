/*
 * Holds one GiftGiveInfo record and passes each decoded instance to a single static callback.
 * Encoding and decoding of the record are handed to GiftGiveInfo itself through push and pop.
 */
namespace gs.rolespace.msg
{
    using Net;
    using Share;
    using gs.shop.msg;

    public class SReceiveGift : Message
    {
        public delegate void Handler(SReceiveGift msg);

        /// <summary>
        /// There is one callback per message type, shared by all instances. Assigning it replaces
        /// the earlier callback, and while it is null, handle does nothing.
        /// </summary>
        public static Handler handler;


        public GiftGiveInfo info = new GiftGiveInfo();


        public SReceiveGift()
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
            return 8388613;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(info);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            // Fills the existing info object in place, which is why the field is created at
            // construction and never left null.
            oc.pop(info);
            return oc;
        }

    }

}
