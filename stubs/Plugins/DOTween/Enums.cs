// Stand-in for DOTween (DG.Tweening): the enums and the callback type.
namespace DG.Tweening
{
    /// <summary>Linear, InSine and OutSine have their curves; any other member runs as Linear.</summary>
    public enum Ease { Unset = 0, Linear = 1, InSine = 2, OutSine = 3 }
    public enum LoopType { Restart = 0, Yoyo = 1 }
    public enum RotateMode { Fast = 0, FastBeyond360 = 1 }
    public enum PathType { Linear = 0 }
    public enum PathMode { Full3D = 1 }
    public delegate void TweenCallback();
}
