/*
 * A record that writes its own fields to an Octets and reads them back in the same order. It is
 * an interface, so message and record classes implement marshal and unmarshal without override,
 * and Octets.push(Marshal) and pop(Marshal) reach them.
 */
namespace Share
{
    public interface Marshal
    {
        Octets marshal(Octets os);

        Octets unmarshal(Octets os);
    }
}
