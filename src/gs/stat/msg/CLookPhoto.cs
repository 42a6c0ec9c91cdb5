/*
 * Has no payload: marshal and unmarshal leave the stream untouched. Only the type number and the
 * call to the static handler give this message meaning.
 */
namespace gs.stat.msg
{
    using Net;
    using Share;

    public class CLookPhoto : Message
    {
        public delegate void Handler(CLookPhoto msg);

        public static Handler handler;


        public CLookPhoto()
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
            return 14680064;
        }

        public override Octets marshal(Octets oc)
        {
            // An empty body; nothing is pushed.
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            return oc;
        }

    }

}
