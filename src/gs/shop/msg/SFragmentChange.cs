/*
 * Carries two ints, id then num, and gives each decoded instance to the static handler.
 */
namespace gs.shop.msg
{
    using Net;
    using Share;

    public class SFragmentChange : Message
    {
        public delegate void Handler(SFragmentChange msg);

        public static Handler handler;


        public int id;
        public int num;


        public SFragmentChange()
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
            return 5242892;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(id);
            oc.push(num);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            // id must be popped before num, matching marshal. Because both are ints, swapping
            // these lines would silently exchange the values with no error.
            id = oc.pop_int();
            num = oc.pop_int();
            return oc;
        }

    }

}
