/*
 * A drop counts as empty when its detail is null or its prop, item and fragment lists are all
 * empty.
 */
using gs.drop.msg;

/// <summary>
/// 掉落的判断
/// </summary>
public class DropMgr : Singleton<DropMgr>
{
    /// <summary>
    /// 掉落里没有道具、物品和碎片
    /// </summary>
    public bool isEmpty(DropDetail dropDetail)
    {
        return dropDetail == null ||
               dropDetail.dropProp.Count == 0 && dropDetail.dropItem.Count == 0 && dropDetail.dropFrag.Count == 0;
    }
}
