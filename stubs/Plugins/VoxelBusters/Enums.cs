// Stand-in for VoxelBusters Native Plugins: the result and option enums of the device calls.
namespace VoxelBusters.NativePlugins
{
    public enum ePickImageFinishReason { CANCELLED = 0, SELECTED = 1, FAILED = 2 }
    public enum eABAuthorizationStatus { NOT_DETERMINED = 0, RESTRICTED = 1, DENIED = 2, AUTHORIZED = 3 }
    public enum eShareResult { CLOSED = 0, COMPLETED = 1 }
    public enum eImageSource { ALBUM = 0, CAMERA = 1, BOTH = 2 }
}
