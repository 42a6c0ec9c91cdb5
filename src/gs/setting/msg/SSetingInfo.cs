/*
 * Sends the chat setting as one boolean, with the same layout as CSetChat and SSetChat. It hands
 * decoded instances to a static handler that does nothing until assigned.
 */
namespace gs.setting.msg
{
    using Net;
    using Share;

    public class SSetingInfo : Message
    {
        public delegate void Handler(SSetingInfo msg);

        public static Handler handler;

        public bool onlyFriendChat;

        public SSetingInfo()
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
            return 15728640;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(onlyFriendChat);
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            // The boolean is the entire payload, so pop_bool must read exactly what push wrote in
            // marshal.
            onlyFriendChat = oc.pop_bool();
            return oc;
        }

    }

}
