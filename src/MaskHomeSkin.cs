/*
 * Home skin that draws cells through CellImage and puts the cell image and its children into a
 * stencil-masked group. SetSide turns a side index into a stencil reference and rebuilds
 * materials. The cell material gets the UI/Skin_Mask shader and child Images get
 * UI/Default_Maskable. Enabled child renderers get a shader named after their own plus
 * "_Maskable". old2NewMaterial caches each replacement by its source material, so materials shared
 * by several objects get a single copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CellImage))]
public class MaskHomeSkin : HomeSkin
{
    CellImage mCellImage;

	Dictionary<Material, Material> old2NewMaterial = new Dictionary<Material, Material>();
	
	void Awake()
	{
		mCellImage = this.GetComponent<CellImage>();
	}
	
	public override void SetSide(int index)
	{
		// Side index 0 gives stencil reference 2.
		SetStenciRef(index + 2);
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

	void SetStenciRef(float stenciRef)
	{
		if(mCellImage == null)
		{
            Debug.LogError("cellImage is null" + gameObject.name);
			return;
		}

		// Only a cell image that already has a material gets the mask material.
		if (mCellImage.CellMaterial != null)
		{
			mCellImage.CellMaterial = new Material(Shader.Find("UI/Skin_Mask"));
			mCellImage.CellMaterial.SetFloat("_Stencil", stenciRef);
		}

		UnityEngine.UI.Image[] imgs = this.gameObject.GetComponentsInChildren<UnityEngine.UI.Image>(true);
		Renderer[] renderers = this.gameObject.GetComponentsInChildren<Renderer>(true);
		if (imgs.Length > 0)
		{
			foreach (var i in imgs)
			{
				if (i.material == null) continue;
				// A source material seen before reuses its earlier replacement instead of creating
				// another.
				if (old2NewMaterial.ContainsKey(i.material))
				{
					i.material = old2NewMaterial[i.material];
					continue;
				}

				Material newMaterial = new Material(Shader.Find("UI/Default_Maskable"));
				old2NewMaterial.Add(i.material, newMaterial);
				i.material = newMaterial;
				i.material.SetFloat("_Stencil", stenciRef);
			}
		}

		if (renderers.Length > 0)
		{
			foreach (var renderer in renderers)
			{
				// Disabled renderers keep their materials.
				if (!renderer.enabled)
				{
					continue;
				}
						
				// sharedMaterials returns an array copy, so edits take effect only when the array
				// is assigned back below.
				Material[] mats = renderer.sharedMaterials;
				int count = mats.Length;
				for (int i = 0; i < count; i++)
				{
					if (mats[i] == null) continue;

					// For example, a material on "Sprites/Default" looks for
					// "Sprites/Default_Maskable"; if that shader is missing, the slot is left
					// unchanged.
					string shaderName = mats[i].shader.name + "_Maskable";
					Shader shader = Shader.Find(shaderName);
					if (shader == null)
					{
	                    Debug.LogError(shaderName + "is null");
	                    continue;
					}

					if (old2NewMaterial.ContainsKey(mats[i]))
					{
						mats[i] = old2NewMaterial[mats[i]];
					}
					else
					{
						Material newMaterial = null;

						newMaterial = new Material(mats[i]);

						old2NewMaterial.Add(mats[i], newMaterial);
						mats[i] = newMaterial;
					}
					try
					{
						// The main texture is read first and reapplied after the shader swap, so
						// the copy keeps its image.
						var texture = mats[i].mainTexture;
						mats[i].shader = shader;
						mats[i].mainTexture = texture;
						mats[i].SetFloat("_Stencil", stenciRef);
					}
					catch (Exception)
					{
						Debug.LogError("Exception:shader Is null");
					}
				}
				renderer.sharedMaterials = mats;
			}
        }
    }
}
