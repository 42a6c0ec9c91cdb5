/*
 * Abstract skin for a set of grid cells that can be shown, hidden, faded per cell and cleared.
 */
using UnityEngine;

public abstract class HomeSkin :Skin
{
	public abstract void ShowCell(IntVector2 cood);
	
	public abstract void HideCell(IntVector2 cood);
	
	public abstract void SetCellAlpha(IntVector2 cood,float alpha);

	public abstract void Clear();
}
