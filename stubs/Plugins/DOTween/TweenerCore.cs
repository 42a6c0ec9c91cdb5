// Stand-in for DOTween (DG.Tweening): the typed tweener that the shortcuts return, and its option types.
namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : DG.Tweening.Tweener where TPlugOptions : struct
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions { }
    public struct VectorOptions : IPlugOptions { }
    public struct QuaternionOptions : IPlugOptions { }
    public struct ColorOptions : IPlugOptions { }
    public struct PathOptions : IPlugOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path { }
}
