/*
 * A short floating message over the screens (ui/AlertBox.ab, its root carries the Text). It goes
 * away after ShowTime seconds, or when the next message comes.
 */
using UnityEngine;

public static class AlertBox
{
    private const float ShowTime = 2f;
    private static GameObject _box;

    public static void Show(int stringId)
    {
        Show(Utils.GetString(stringId));
    }

    public static void Show(string text)
    {
        Debug.Log("[AlertBox] " + text);
        ResMgr.Ins.CreateFromAB("ui/AlertBox.ab", ViewMgr.Ins.CanvasTransfrom, go =>
        {
            if (_box != null)
                Object.Destroy(_box);
            _box = go;
            go.name = "AlertBox";
            go.transform.SetAsLastSibling();
            View.SetLabelText(go, text);
            TweenTime.Begin(go, ShowTime, () =>
            {
                if (_box == go)
                    _box = null;
                Object.Destroy(go);
            });
        });
    }
}
