/*
 * Carries five fields in a fixed order (int, string, int, long, long) and passes decoded instances
 * to the static handler. unmarshal reads them back in exactly the order marshal writes them.
 */
namespace gs.zhibo.msg {
    using Net;
    using Share;

    public class SWatchRoom : Message {
        public delegate void Handler(SWatchRoom msg);

        public static Handler handler;

        public int battleType;

        /// <summary>
        /// Defaults to an empty string, so marshal has a non-null string to push when nothing was
        /// assigned.
        /// </summary>
        public string bsIP = string.Empty;

        public int bsPort;

        public long secretKey;

        public long roomId;

        public SWatchRoom() {
        }

        public override void handle() {
            if (handler != null) {
                handler(this);
            }
        }

        public override int getType() {
            return 17825797;
        }

        public override Octets marshal(Octets oc) {
            // Wire order is battleType, bsIP, bsPort, secretKey, roomId. unmarshal below follows
            // the same sequence.
            oc.push(battleType);
            oc.push(bsIP);
            oc.push(bsPort);
            oc.push(secretKey);
            oc.push(roomId);
            return oc;
        }

        public override Octets unmarshal(Octets oc) {
            this.battleType = oc.pop_int();
            this.bsIP = oc.pop_string();
            this.bsPort = oc.pop_int();
            // secretKey and roomId are both longs. Swapping these two reads would still decode but
            // would exchange their values.
            this.secretKey = oc.pop_long();
            this.roomId = oc.pop_long();
            return oc;
        }

    }

}
