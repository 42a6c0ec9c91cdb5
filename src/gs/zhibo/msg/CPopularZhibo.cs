/*
 * Sends a single int battleType and dispatches each decoded instance to the static handler. The
 * payload is identical in shape to CManitoZhibo's, so the type number alone distinguishes them.
 */
namespace gs.zhibo.msg {
    using Net;
    using Share;

    public class CPopularZhibo : Message {
        public delegate void Handler(CPopularZhibo msg);

        public static Handler handler;

        public int battleType;

        public CPopularZhibo() {
        }

        public override void handle() {
            if (handler != null) {
                handler(this);
            }
        }

        public override int getType() {
            return 17825794;
        }

        public override Octets marshal(Octets oc) {
            oc.push(battleType);
            return oc;
        }

        public override Octets unmarshal(Octets oc) {
            // The one field, read as an int to match marshal's push.
            this.battleType = oc.pop_int();
            return oc;
        }

    }

}
