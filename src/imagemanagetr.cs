/*
 * Returns a newly created empty Sprite on every call, ignoring name.
 */
using UnityEngine;
using UnityEngine.UI;

public class imagemanagetr
{
    public static Sprite GetSprite(string name)
    {
        Sprite NewSprite = new Sprite();
        return NewSprite;


    }
}
