/*
 * Carries a single int code and passes decoded instances to the static handler. Three named
 * constants give the values 1, 2 and 3 for comparing against code.
 */
namespace gs.zhibo.msg {
    using Net;
    using Share;

    public class SWatchError : Message {
        public delegate void Handler(SWatchError msg);

        public static Handler handler;

        public const int Room_Is_Finished = 1;

        public const int Is_Oneself_Battle = 2;

        public const int Role_NOt_In_Battle = 3;

        /// <summary>
        /// Sent as a plain int. Nothing in marshal or unmarshal restricts it to the three constants
        /// above, so a handler can receive other values.
        /// </summary>
        public int code;

        public SWatchError() {
        }

        public override void handle() {
            if (handler != null) {
                handler(this);
            }
        }

        public override int getType() {
            return 17825798;
        }

        public override Octets marshal(Octets oc) {
            oc.push(code);
            return oc;
        }

        public override Octets unmarshal(Octets oc) {
            // The code is the whole payload, so one pop mirrors the one push in marshal.
            this.code = oc.pop_int();
            return oc;
        }

    }

}
