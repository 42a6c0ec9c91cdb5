/// <summary>
/// Static hooks raised on connection changes; Client2Bs checks each Bs hook for null before calling
/// it on the main thread.
/// </summary>
public class OnlineEvent {
    public static Utils.VoidDelegate onConnectedGs;
    public static Utils.VoidDelegate onDisconnectedGs;
    public static Utils.VoidDelegate onConnectGsFailed;
    public static Utils.VoidDelegate onAutoConnectGsFailed;

    public static Utils.VoidDelegate onConnectedBs;
    public static Utils.VoidDelegate onDisconnectedBs;
    public static Utils.VoidDelegate onConnectBsFailed;
}
