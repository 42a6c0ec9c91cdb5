/*
 * Checks the network layer in three ways. Every registered message must survive a marshal, frame
 * and unmarshal round trip. Octets must write the big-endian byte layout shown and throw on short
 * input. A Session over a loopback socket must deliver in send order and report its close once.
 * Fill and Value build each message's contents by reflection, and Loop turns a manager's session
 * and message callbacks into one queue that the test reads in order.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using Net;
using Share;
using Xunit;

public class NetTests
{
    [Fact]
    public void EveryRegisteredMessageSurvivesItsFrame()
    {
        // Each manager is paired by index with the message list it decodes, so both arrays must
        // stay in the same order.
        var managers = new Manager[] { Client2Gs.Ins, Client2Bs.Ins };
        var lists = new[] { online.AllClientMsgs.All, online.AllBsMsgs.All };
        for (int i = 0; i < managers.Length; i++)
        {
            foreach (var msg in lists[i])
            {
                int n = 0;
                Fill(msg, ref n);
                byte[] body = msg.marshal(new Octets()).getBytes();
                // The frame is the type id followed by the body as nested Octets, which pop_int
                // and pop_octets then read back in that order.
                byte[] wire = new Octets().push(msg.getType()).push(new Octets(body, body.Length)).getBytes();

                var frame = new Octets(wire, wire.Length);
                var got = managers[i].CreateMessage(frame.pop_int());
                Assert.NotNull(got);
                Assert.Equal(msg.GetType(), got.GetType());
                Assert.NotSame(msg, got);
                got.unmarshal(frame.pop_octets(new Octets()));
                // Leftover bytes mean unmarshal read less than marshal wrote; the message name
                // points the failure at its type.
                Assert.True(frame.is_empty(), msg.GetType().Name);
                // Comparing re-marshalled bytes checks every nested field at once instead of field
                // by field.
                Assert.Equal(body, got.marshal(new Octets()).getBytes());
            }
        }
    }

    /// <summary>Sets every public field of o, nested records and one entry of each collection included, each to a value of its own.</summary>
    static void Fill(object o, ref int n)
    {
        foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (!f.IsInitOnly) f.SetValue(o, Value(f.FieldType, ref n));
    }

    static object Value(Type t, ref int n)
    {
        // Incrementing before each value gives every field its own number, so two swapped fields
        // would not produce the same bytes.
        n++;
        if (t == typeof(int)) return n;
        // Shifting by 33 puts the value above 32 bits: n=1 gives 8589934592, which a 32-bit write
        // would lose.
        if (t == typeof(long)) return (long)n << 33;
        if (t == typeof(short)) return (short)n;
        if (t == typeof(byte)) return (byte)n;
        if (t == typeof(bool)) return true;
        // The non-ASCII prefix makes the UTF-8 byte count differ from the character count.
        if (t == typeof(string)) return "字" + n;
        if (t == typeof(Octets)) return new Octets().push(n);
        object value = Activator.CreateInstance(t);
        if (t.IsGenericType)
        {
            Type[] args = t.GetGenericArguments();
            object[] entry = new object[args.Length];
            for (int i = 0; i < args.Length; i++) entry[i] = Value(args[i], ref n);
            // Add is looked up with the generic arguments as its parameters: one for a list, a key
            // and a value for a dictionary, so each collection gets exactly one entry.
            t.GetMethod("Add", args).Invoke(value, entry);
        }
        else Fill(value, ref n);
        return value;
    }

    [Fact]
    public void OctetsWritesTheContractLayoutAndThrowsWhenShort()
    {
        var os = new Octets().push(0x01020304).push((short)-2).push(true).push("é").push(5L);
        // The bool is one byte and the string is a 4-byte length of 2 followed by its UTF-8 bytes;
        // 4+2+1+6+8 gives 21 bytes.
        Assert.Equal(new byte[] { 1, 2, 3, 4, 0xFF, 0xFE, 1, 0, 0, 0, 2, 0xC3, 0xA9, 0, 0, 0, 0, 0, 0, 0, 5 }, os.getBytes());
        Assert.Equal(0x01020304, os.pop_int());
        // Size counts only unread bytes: 21 minus the 4 popped.
        Assert.Equal(17, os.Size);

        // The length prefix claims 9 bytes, but only one follows.
        var cut = new Octets(new byte[] { 0, 0, 0, 9, 65 }, 5);
        Assert.ThrowsAny<IOException>(() => cut.pop_string());
        Assert.ThrowsAny<IOException>(() => new Octets(new byte[3], 3).pop_int());
    }

    [Fact]
    public void SessionDeliversInOrderAndReportsItsClose()
    {
        var server = new Loop();
        var client = new Loop();
        // Listening on port 0 lets the system pick a free port, which Listen returns for the
        // client to connect to.
        client.Connect(server.Listen());
        var session = (Session)client.Next();
        var accepted = (Session)server.Next();

        var gold = new gs.role.msg.SGoldChange();
        gold.curMoney = 1;
        session.Send(gold);
        // Changing the field after the first Send and still seeing 1 then 3 arrive shows Send
        // encodes the message when it is called.
        gold.curMoney = 3;
        session.Send(gold);
        var login = new gs.online.msg.CAutoLoginRole();
        login.account = "账号";
        session.Send(login);

        var first = (gs.role.msg.SGoldChange)server.Next();
        var second = (gs.role.msg.SGoldChange)server.Next();
        Assert.Equal(1, first.curMoney);
        Assert.Equal(3, second.curMoney);
        Assert.NotSame(first, second);
        Assert.Equal("账号", ((gs.online.msg.CAutoLoginRole)server.Next()).account);

        session.Close();
        // A second Close and a Send after closing must add no events, which the empty wait at the
        // end checks.
        session.Close();
        session.Send(gold);
        Assert.Equal("del " + session.id, client.Next());
        Assert.Equal("del " + accepted.id, server.Next());
        Assert.Null(client.Next(300));
    }

    class Loop : ServerManager
    {
        /// <summary>
        /// Collects sessions, messages and close notes in arrival order for Next to take.
        /// </summary>
        private readonly BlockingCollection<object> mEvents = new BlockingCollection<object>();

        public Loop()
        {
            foreach (var msg in online.AllClientMsgs.All) addMessageType(msg);
        }

        public int Listen() { return CreateServerSession("127.0.0.1", 0); }
        public void Connect(int port) { CreateClientSession("127.0.0.1", port); }

        /// <summary>
        /// Returns null when nothing arrives within ms, because TryTake leaves item at its default
        /// on timeout.
        /// </summary>
        public object Next(int ms = 5000)
        {
            object item;
            mEvents.TryTake(out item, ms);
            return item;
        }

        protected override void OnAddSession(Session session) { mEvents.Add(session); }
        protected override void OnDelSession(Session session) { mEvents.Add("del " + session.id); }
        public override void dispatchMessage(Session session, Message msg) { mEvents.Add(msg); }
    }
}
