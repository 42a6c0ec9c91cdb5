/// <summary>
/// 放在地图格子上的对象（玩家、足迹、星星、照片格子、地块标记）
/// 格子显示、隐藏、换主人和碰撞时由MapCell通知
/// </summary>
public interface CellObject
{
    void OnAddToCell(MapCell cell);
    void OnRemoveFromCell(MapCell cell);
    void OnCellShow(MapCell cell);
    void OnCellHide(MapCell cell);
    /// <summary>
    /// Both the previous and the new owner id are passed, so the object can react to the change
    /// without storing the old owner itself.
    /// </summary>
    void OnCellOwnerChanged(MapCell cell, long oldOwnerId, long newOwnerId);
    /// <summary>
    /// 玩家的头进入格子时检查碰撞，返回是否处理了碰撞
    /// </summary>
    bool CheckThenHandleCollision(MapCell cell, Player player);
    void Reset();
}
