/*
 * A nested record rather than a message. It implements Marshal so SManitoZhibo and SPopularZhibo
 * can push and pop it inside their lists. Nine fields are encoded in declaration order: two longs,
 * two strings, then five ints.
 */
namespace gs.zhibo.msg {
    using Net;
    using Share;

    public class ZhiboRoom : Marshal {
        public long roomId;

        public long roleId;

        /// <summary>
        /// The string fields start empty rather than null, so marshal pushes empty strings when
        /// they were never set.
        /// </summary>
        public string name = string.Empty;

        public string photo_vision = string.Empty;

        public int headId;

        public int head_frame;

        public int sex;

        public int maxLevel;

        public int number;


        public Octets marshal(Octets oc) {
            // Field order here is the wire order. unmarshal reads the same nine fields in the same
            // sequence.
            oc.push(roomId);
            oc.push(roleId);
            oc.push(name);
            oc.push(photo_vision);
            oc.push(headId);
            oc.push(head_frame);
            oc.push(sex);
            oc.push(maxLevel);
            oc.push(number);
            return oc;
        }

        public Octets unmarshal(Octets oc) {
            // The two leading longs and the five trailing ints must keep this order. A swap within
            // either group decodes without error but places values in the wrong fields.
            roomId = oc.pop_long();
            roleId = oc.pop_long();
            name = oc.pop_string();
            photo_vision = oc.pop_string();
            headId = oc.pop_int();
            head_frame = oc.pop_int();
            sex = oc.pop_int();
            maxLevel = oc.pop_int();
            number = oc.pop_int();
            return oc;
        }




    }


}
