/*
 * Base for all skins. SetSide applies a side index, which implementations turn into a color or a
 * stencil value.
 */
using UnityEngine;

public abstract class Skin : MonoBehaviour
{

	public abstract void SetSide(int index);
}
