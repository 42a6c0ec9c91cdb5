/*
 * Home skin that draws cells through CellImage. SetSide tints the whole image with
 * HomeColors[index] unless CanChangeColor is off, and the cell calls forward to CellImage
 * unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(CellImage))]
public class SpriteHomeSkin : HomeSkin
{
    CellImage mCellImage;

	[SerializeField]
	public bool CanChangeColor = true;

	void Awake()
	{
		mCellImage = this.GetComponent<CellImage>();
	}

	public override void SetSide(int index)
	{
		// The index must be within HomeColors, which has 19 entries.
		if(CanChangeColor)
		{
			mCellImage.color = SkinConsts.HomeColors[index];
		}
	}

    public void Destroy()
    {
        Destroy(this.gameObject);
    }

    public void SetShowHide(bool show)
    {
        this.gameObject.SetActive(show);
    }

    public override void ShowCell(IntVector2 cood)
	{
		mCellImage.AddCell(cood);
	}

	public override void HideCell(IntVector2 cood)
	{
		mCellImage.RemoveCell(cood);
	}

	public override void SetCellAlpha(IntVector2 cood, float alpha)
	{
		mCellImage.SetCellAlpha(cood, alpha);
	}

	public override void Clear()
	{
		mCellImage.Clear();
	}
}
