/*
 * Abstract skin for a role: attachment objects for the tail effect, info board and speed-up
 * effect, life-cycle hooks, and calls that build and clear its trail point by point.
 */
using UnityEngine;

public abstract class RoleSkin : Skin
{
    /// <summary>
    /// 拖尾特效
    /// </summary>
    public abstract GameObject Tail
    {
        get;
        set;
    }
    /// <summary>
    /// 血条
    /// </summary>
    public abstract GameObject InfoBoard
    {
        get;
        set;
    }

    public abstract GameObject SpeedUpEffect
    {
        get;
        set;
    }
	
	public abstract void OnBirth();
	
	public abstract void OnDie();
	
	public abstract void OnHurtOther(bool otherDead);

    public abstract void StartDrawTail();

    public abstract void ClearTail();

    /// <summary>
    /// Points are added in order; StaticRoleSkin passes each one to Trail.Append.
    /// </summary>
    public abstract void AppendTrail(Vector2 position);

    public abstract GameObject GetTrailGameObject();
}
