/*
 * Carries one int, battleType, and forwards decoded instances to the static handler. CPopularZhibo
 * has the same one-int layout and differs only in getType.
 */
namespace gs.zhibo.msg {
    using Net;
    using Share;

    public class CManitoZhibo : Message {
        public delegate void Handler(CManitoZhibo msg);

        public static Handler handler;

        public int battleType;

        public CManitoZhibo() {
        }

        public override void handle() {
            if (handler != null) {
                handler(this);
            }
        }

        public override int getType() {
            return 17825792;
        }

        public override Octets marshal(Octets oc) {
            oc.push(battleType);
            return oc;
        }

        public override Octets unmarshal(Octets oc) {
            // battleType is the whole payload, read from where marshal pushed it.
            this.battleType = oc.pop_int();
            return oc;
        }

    }

}
