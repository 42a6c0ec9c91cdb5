/*
 * Click handler added to a widget at run time. onClick fires on every click; onClickLimit1s and
 * onClickLimit2s fire at most once per 1 s / 2 s of real time, for buttons that must not be hit
 * again at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickListener : MonoBehaviour, IPointerClickHandler
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    public VoidDelegate onClickLimit1s;
    public VoidDelegate onClickLimit2s;

    private float _next1s;
    private float _next2s;

    public static ClickListener Get(GameObject go)
    {
        return View.AddComponentIfNotExist<ClickListener>(go);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
            onClick(gameObject);

        float now = Time.realtimeSinceStartup;
        if (onClickLimit1s != null && now >= _next1s)
        {
            _next1s = now + 1f;
            onClickLimit1s(gameObject);
        }
        if (onClickLimit2s != null && now >= _next2s)
        {
            _next2s = now + 2f;
            onClickLimit2s(gameObject);
        }
    }
}
