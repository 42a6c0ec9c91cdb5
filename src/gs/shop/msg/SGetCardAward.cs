/*
 * Carries one int named award and forwards each decoded instance to the static handler if set.
 * CGetCardAward, its counterpart in this set, has no fields.
 */
namespace gs.shop.msg
{
    using Net;
    using Share;

    public class SGetCardAward : Message
    {
        public delegate void Handler(SGetCardAward msg);

        public static Handler handler;

        public int award;

        public SGetCardAward()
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
            return 5242883;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(award);
            return oc;
        }


        public override Octets unmarshal(Octets oc)
        {
            // The int is the whole body, so this single pop mirrors the single push in marshal.
            award = oc.pop_int();
            return oc;
        }

    }

}
