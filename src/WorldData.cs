using UnityEngine;

/// <summary>
/// 战斗场景的数据：地图各层的根节点和战斗摄像机
/// 挂在场景里战斗世界的根节点上，Awake时记录为Ins，Battle创建时就要用到
/// </summary>
public class WorldData : MonoBehaviour
{
    public static WorldData Ins { get; private set; }

    /// <summary>
    /// 整个战斗世界，进战斗时打开，结算界面显示时关掉
    /// </summary>
    public Transform WorldParent;
    /// <summary>
    /// 地图背景（CellImage），没人占的格子画在这里
    /// </summary>
    public RectTransform Background;
    /// <summary>
    /// 死亡掉落的星星（CellImage）
    /// </summary>
    public RectTransform DeadRoot;
    /// <summary>
    /// 足迹和拖尾
    /// </summary>
    public RectTransform FootprintRoot;
    /// <summary>
    /// 领地
    /// </summary>
    public RectTransform LingdiRoot;
    /// <summary>
    /// 自己的领地边框
    /// </summary>
    public RectTransform SelfLingdiRoot;
    /// <summary>
    /// 照片
    /// </summary>
    public RectTransform PhotoRoot;
    public RectTransform SelfPhotoRoot;
    /// <summary>
    /// 玩家皮肤
    /// </summary>
    public RectTransform PlayerRoot;
    /// <summary>
    /// 对象池里的图片
    /// </summary>
    public RectTransform PoolRoot;
    /// <summary>
    /// 自己走过的格子
    /// </summary>
    public RectTransform StepRoot;
    /// <summary>
    /// 战斗里的特效
    /// </summary>
    public GameObject EffectRoot;
    /// <summary>
    /// 跟随玩家移动的摄像机
    /// </summary>
    public Camera BattleCamera;

    void Awake()
    {
        Ins = this;
    }
}
