/*
 * Has no fields, so marshal and unmarshal return the stream untouched and the message conveys only
 * its type. handle passes it to the static handler if one is assigned.
 */
namespace gs.shop.msg
{
    using Net;
    using Share;

    public class CGetCardAward : Message
    {
        public delegate void Handler(CGetCardAward msg);

        public static Handler handler;

        public CGetCardAward()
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
            return 5242882;
        }

        public override Octets marshal(Octets oc)
        {
            // Writes nothing; an empty body is the whole encoding.
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            return oc;
        }

    }

}
