/*
 * Graphic subclass that adds no behaviour of its own to the base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhotoImage : Graphic
{
    public PhotoImage()
    {
    }
}
