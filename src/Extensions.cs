/*
 * Adds two extension helpers: one changes only a transform's local x and keeps y and z, the other
 * hands label text to View.SetLabelText.
 */
using UnityEngine;

public static class Extensions
{
    public static void SetLocalPositionX(this Transform t, float x)
    {
        Vector3 pos = t.localPosition;
        t.localPosition = new Vector3(x, pos.y, pos.z);
    }

    public static void SetLabelText(this GameObject go, object value)
    {
        View.SetLabelText(go, value);
    }
}
