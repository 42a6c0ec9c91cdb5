/*
 * Abstract skin for a trail that has a start point, follows a RectTransform and can be cleared.
 */
using UnityEngine;

public abstract class TrailSkin : Skin
{
	public abstract void SetBeginPoint(Vector2 point);
	
	public abstract void SetFollowTarget(RectTransform rectTransform);

	public abstract void Clear();
}
