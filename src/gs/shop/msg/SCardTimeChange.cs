/*
 * Carries an int followed by a boolean and passes decoded instances to the static handler.
 * SShopInfo begins with the same two fields in the same order.
 */
namespace gs.shop.msg
{
    using Net;
    using Share;

    public class SCardTimeChange : Message
    {
        public delegate void Handler(SCardTimeChange msg);

        public static Handler handler;


        public int cardPastTime;

        public bool haveCardAward;


        public SCardTimeChange()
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
            return 5242884;
        }

        public override Octets marshal(Octets oc)
        {
            // The wire order is the int then the boolean. unmarshal pops them in that order;
            // swapping either side would make each field take the other's data.
            oc.push(cardPastTime);
            oc.push(haveCardAward);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            cardPastTime = oc.pop_int();
            haveCardAward = oc.pop_bool();
            return oc;
        }

    }
}
