/*
 * Carries two longs, roomId then otherId, and passes decoded instances to the static handler if
 * one is set.
 */
namespace gs.zhibo.msg {
    using Net;
    using Share;

    public class CWatchRoom : Message {
        public delegate void Handler(CWatchRoom msg);

        public static Handler handler;

        public long roomId;

        public long otherId;

        public CWatchRoom() {
        }

        public override void handle() {
            if (handler != null) {
                handler(this);
            }
        }

        public override int getType() {
            return 17825796;
        }

        public override Octets marshal(Octets oc) {
            oc.push(roomId);
            oc.push(otherId);
            return oc;
        }

        public override Octets unmarshal(Octets oc) {
            // Both fields are longs, so the order here must match marshal. A swap would exchange
            // the ids without any decoding error.
            this.roomId = oc.pop_long();
            this.otherId = oc.pop_long();
            return oc;
        }

    }

}
