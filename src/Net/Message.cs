/*
 * Base of every message that travels between client and servers. getType is the wire type code
 * that frames the body; marshal and unmarshal write and read the body; handle passes a received
 * message to its class's static handler, and the managers call it on the Unity main thread.
 */
namespace Net
{
    public abstract class Message : Share.Marshal
    {
        public abstract void handle();

        public abstract int getType();

        public abstract Share.Octets marshal(Share.Octets os);

        public abstract Share.Octets unmarshal(Share.Octets os);
    }
}
