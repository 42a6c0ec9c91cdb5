/*
 * Shared tables and defaults for skins. HomeColors, BorderColors and DefaultRoleSkin each hold 19
 * entries, so a side index from 0 to 18 fits all three. The SetSide implementations read
 * HomeColors by that index.
 */
using UnityEngine;

public static class SkinConsts
{
    /// <summary>
    /// The Color32 values, given in the 0 to 255 range, convert to Color in the 0 to 1 range when
    /// stored.
    /// </summary>
    public static Color[] HomeColors = new Color[]
    {
        new Color32(206, 192, 096, 255),
        new Color32(126, 216, 110, 255),
        new Color32(094, 211, 192, 255),
        new Color32(094, 167, 223, 255),
        new Color32(114, 115, 225, 255),
        new Color32(178, 101, 220, 255),
        new Color32(218, 089, 163, 255),
        new Color32(221, 108, 097, 255),
        new Color32(221, 149, 092, 255),
        new Color32(199, 181, 158, 255),
        new Color32(185, 206, 096, 255),
        new Color32(175, 182, 119, 255),
        new Color32(206, 146, 096, 255),
        new Color32(087, 131, 214, 255),
        new Color32(124, 103, 198, 255),
        new Color32(198, 103, 136, 255),
        new Color32(198, 125, 103, 255),
        new Color32(181, 120, 128, 255),
        new Color32(181, 139, 120, 255),
    };

    public static Color[] BorderColors = new Color[]
    {
        new Color32(255,240,136,255),
        new Color32(159,255,142,255),
        new Color32(126,255,234,255),
        new Color32(130,201,255,255),
        new Color32(135,136,255,255),
        new Color32(212,132,255,255),
        new Color32(255,123,199,255),
        new Color32(255,135,123,255),
        new Color32(255,184,127,255),
        new Color32(249,229,203,255),
        new Color32(225,255,118,255),
        new Color32(246,254,206,255),
        new Color32(255,154,124,255),
        new Color32(127,171,255,255),
        new Color32(180,132,255,255),
        new Color32(255,91,142,255),
        new Color32(255,152,109,255),
        new Color32(255,167,178,255),
        new Color32(255,205,175,255),
    };

    /// <summary>
    /// Same length as the two color tables.
    /// </summary>
    public static int[] DefaultRoleSkin = new[] { 31, 71, 61, 51, 81, 111, 91, 21, 41, 11, 112, 113, 114, 115, 116, 117, 118, 119, 120 };
    /// <summary>
    /// White at alpha 30 of 255, which is about 0.12 opacity.
    /// </summary>
    public static Color SelfStepColor = new Color32(255,255,255, 30);

    /// <summary>
    /// Ten IntVector2 entries, each stored in (x, y) order.
    /// </summary>
    public static IntVector2[] PhotoPositions = new IntVector2[] {
    new IntVector2(6,46),
    new IntVector2(14,46),
    new IntVector2(38,46),
    new IntVector2(46,46),
    new IntVector2(22,26),
    new IntVector2(30,26),
    new IntVector2(6,6),
    new IntVector2(14,6),
    new IntVector2(38,6),
    new IntVector2(46,6)
    };
    public static string DefaultPhotoPath = "role/default";

}
