/*
 * Press handler added to a widget at run time: onDown fires as the finger goes down, for buttons
 * that act on press rather than on click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DownUpListener : MonoBehaviour, IPointerDownHandler
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onDown;

    public static DownUpListener Get(GameObject go)
    {
        return View.AddComponentIfNotExist<DownUpListener>(go);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
            onDown(gameObject);
    }
}
