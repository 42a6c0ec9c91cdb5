/*
 * Carries a single string and hands each decoded instance to the static handler when one is
 * registered.
 */
namespace gs.rolespace.msg
{
    using Net;
    using Share;

    public class SUpLoadPhoto : Message
    {
        public delegate void Handler(SUpLoadPhoto msg);

        public static Handler handler;


        /// <summary>
        /// Starts as an empty string rather than null, so marshal pushes an empty string when the
        /// field was never set.
        /// </summary>
        public string photo_vision = string.Empty;


        public SUpLoadPhoto()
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
            return 8388625;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(photo_vision);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            // Overwrites the default with whatever string sits at this position in the stream.
            // This is the whole payload, so nothing else needs to be read.
            this.photo_vision = oc.pop_string();
            return oc;
        }

    }

}
