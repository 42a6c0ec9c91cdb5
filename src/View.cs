/*
 * Base of every screen. ViewMgr creates a screen from its bundle; the screen's Awake binds its
 * widgets and registers it with ViewMgr.Ins.addView. Showing runs onInit once, then onShow with the
 * caller's parameter each time; Hide runs onHide and deactivates the screen. The static helpers set
 * the UI components (Text, InputField, Toggle, Image, RawImage) and load sprites and
 * textures from bundles through ResMgr: a sprite path "dir/name" is the asset "name" of the bundle
 * "dir.ab"; a texture path "dir/name" is the bundle "dir/name.ab".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using cfg;

public abstract class View : MonoBehaviour
{
    /// <summary>
    /// Seconds taken by both entry animations.
    /// </summary>
    private const float AnimTime = 0.25f;
    /// <summary>
    /// Makes onInit run only once for the life of the object, however often the screen is shown.
    /// </summary>
    private bool _inited;
    /// <summary>
    /// Tracks what DoShow and Hide last did, not the object's active flag.
    /// </summary>
    private bool _isShow;

    /// <summary>
    /// Shown through ShowTopView: kept above the screens shown later with ShowView.
    /// </summary>
    public bool IsTop { get; set; }

    public bool IsShow
    {
        get { return _isShow; }
    }

    /// <summary>
    /// Empty by default; a screen overriding Awake binds its widgets and must call
    /// ViewMgr.Ins.addView itself, because this base does not.
    /// </summary>
    protected virtual void Awake()
    {
    }

    protected void OnDestroy()
    {
        // Unity's OnDestroy is forwarded to the overridable onDestroy, since this method is not
        // virtual.
        onDestroy();
    }

    protected virtual void onDestroy()
    {
    }

    /// <summary>
    /// 有 Canvas 的界面按给定的层级排序
    /// </summary>
    public virtual void _SetRenderSort(int RendingSort)
    {
        Canvas canvas = GetComponent<Canvas>();
        // A screen without its own Canvas keeps its parent's sorting, and only its sibling order
        // places it.
        if (canvas == null) return;
        canvas.overrideSorting = true;
        // ViewMgr passes the canvas root's child count as the order.
        canvas.sortingOrder = RendingSort;
    }

    protected virtual void onInit()
    {
    }

    protected virtual void onShow(object param = null, string childView = null)
    {
    }

    protected virtual void onHide(string childView = null)
    {
    }

    /// <summary>
    /// ViewMgr 调用：第一次显示先 onInit，每次显示 onShow；已显示时先 onHide，使 onShow/onHide 成对
    /// </summary>
    public void DoShow(object param)
    {
        // Showing an already shown screen calls onHide first, so two DoShow calls give onShow,
        // onHide, onShow, and overrides can release what onShow took.
        if (_isShow)
            onHide();
        _isShow = true;
        // Activated before onInit and onShow so that both run on an active object, which starting
        // coroutines needs.
        gameObject.SetActive(true);
        if (!_inited)
        {
            _inited = true;
            onInit();
        }
        onShow(param);
    }

    public void Hide()
    {
        // Repeated Hide calls do nothing, and onHide runs while the object is still active.
        if (!_isShow) return;
        _isShow = false;
        onHide();
        gameObject.SetActive(false);
    }

    // 弹出：从小放大
    protected void DoEnterSaleAnim(GameObject go)
    {
        go.SetActive(true);
        // Starts at half size and tweens to a uniform scale of 1 over AnimTime, replacing any
        // scale set in the prefab.
        go.transform.localScale = Vector3.one * 0.5f;
        go.transform.DOScale(1f, AnimTime).SetEase(Ease.OutSine);
    }

    // 从右侧滑入到原位置
    protected void DoRightToLeftAnim(GameObject go)
    {
        go.SetActive(true);
        Vector3 pos = go.transform.localPosition;
        // Shifts right by the canvas width, then tweens back to the x read before the shift; y and
        // z stay put.
        go.transform.localPosition = new Vector3(pos.x + ViewMgr.Ins.CanvasSize.x, pos.y, pos.z);
        go.transform.DOLocalMoveX(pos.x, AnimTime).SetEase(Ease.OutSine);
    }

    public static T AddComponentIfNotExist<T>(GameObject go) where T : Component
    {
        // Returns the existing component when there is one, so TimeDown.ShowCountDown,
        // TweenTime.Begin and UIEventListener.Get reuse one instance per object.
        T component = go.GetComponent<T>();
        if (component == null)
            component = go.AddComponent<T>();
        return component;
    }

    #region 文字、输入框、勾选框
    public static void SetLabelText(GameObject go, string text)
    {
        // Each setter and getter here fetches the component directly, so a widget without it
        // throws on access.
        go.GetComponent<Text>().text = text;
    }

    public static void SetLabelText(GameObject go, object value)
    {
        // Null becomes an empty label; other values use ToString, so TimeDown's second count shows
        // as digits.
        SetLabelText(go, value == null ? string.Empty : value.ToString());
    }

    public static string GetLabelText(GameObject go)
    {
        return go.GetComponent<Text>().text;
    }

    public static void SetLabelColor(GameObject go, Color color)
    {
        go.GetComponent<Text>().color = color;
    }

    public static float GetTextWidth(Transform t)
    {
        return t.GetComponent<Text>().preferredWidth;
    }

    public static string GetInputText(GameObject go)
    {
        return go.GetComponent<InputField>().text;
    }

    public static void SetInputText(GameObject go, string text)
    {
        go.GetComponent<InputField>().text = text;
    }

    public static void SetInput(GameObject go, string text)
    {
        SetInputText(go, text);
    }

    public static void SetCheckbox(GameObject go, bool isChecked)
    {
        go.GetComponent<Toggle>().isOn = isChecked;
    }

    public static bool IsCheckboxChecked(GameObject go)
    {
        return go.GetComponent<Toggle>().isOn;
    }
    #endregion

    #region 图片
    /// <summary>
    /// 头像：服务器照片（有照片版本时），否则 HeadCfg 的头像
    /// </summary>
    public static void SetHeadSprite(GameObject go, long roleId, int headId, string photoVision)
    {
        // The server photo is used only when the head id asks for it and GetVision reads a version
        // above zero; otherwise the configured head is shown.
        if (headId == Consts.HEAD_SERVER_PHOTO && GameConst.GetVision(photoVision) > 0)
        {
            ResMgr.Ins.GetHeadFromServer(roleId, photoVision, texture =>
                SetSprite(go, Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero)));
            return;
        }
        SetHeadSprite(go, headId);
    }

    public static void SetHeadSprite(GameObject go, gs.role.msg.BasicRoleInfo info)
    {
        SetHeadSprite(go, info.roleId, info.headId, info.photo_vision);
    }

    public static void SetHeadSprite(GameObject go, int headId)
    {
        // An unknown head id falls back to the default head; if that is missing too, the image is
        // left unchanged.
        HeadCfg headCfg = HeadCfg.Get(headId) ?? HeadCfg.Get(Consts.HEAD_DEFAULT);
        if (headCfg != null)
            SetHeadSprite(go, headCfg.resPath);
    }

    public static void SetHeadSprite(GameObject go, string resPath)
    {
        SetSpriteAsync(go, resPath);
    }

    public static void SetHeadFrameSprite(GameObject go, int headFrameId)
    {
        HeadFrameCfg frameCfg = HeadFrameCfg.Get(headFrameId);
        if (frameCfg != null)
            SetSpriteAsync(go, frameCfg.resPath);
    }

    public static void SetImageColor(GameObject go, Color color)
    {
        go.GetComponent<Image>().color = color;
    }

    public static void SetSprite(GameObject go, Sprite sprite)
    {
        go.GetComponent<Image>().sprite = sprite;
    }

    public static void SetSpriteAlpha(GameObject go, float alpha)
    {
        Image image = go.GetComponent<Image>();
        Color32 color = image.color;
        // Keeps RGB and sets only alpha, clamped to 0..1 first: 0.5 gives 127, because the cast
        // truncates 127.5.
        color.a = (byte)(Mathf.Clamp01(alpha) * 255);
        image.color = color;
    }

    /// <summary>
    /// path 为 "目录/图片名"：从 "目录.ab" 加载名为 "图片名" 的 Sprite；没有目录时用 icon/common.ab
    /// </summary>
    public static void SetSpriteAsync(GameObject go, string path)
    {
        int slash = path.LastIndexOf('/');
        // For example "icon/chip/a" loads asset "a" from "icon/chip.ab", while a bare "a" loads
        // from icon/common.ab, since slash + 1 is then 0 and the whole path is the asset name.
        string abPath = slash < 0 ? "icon/common.ab" : path.Substring(0, slash) + ".ab";
        ResMgr.Ins.LoadAssetFromAB<Sprite>(abPath, path.Substring(slash + 1), go, sprite => SetSprite(go, sprite));
    }

    public static void SetCommonSprite(GameObject go, string spriteName)
    {
        SetSpriteAsync(go, "icon/common/" + spriteName);
    }

    public static void SetFragSprite(GameObject go, string icon)
    {
        SetSpriteAsync(go, "icon/chip/" + icon);
    }

    /// <summary>
    /// 商品图标（icon/product.ab）；nativeSize 时按图片原始尺寸
    /// </summary>
    public static void SetProductSprite(GameObject go, string icon, bool nativeSize = true)
    {
        ResMgr.Ins.LoadAssetFromAB<Sprite>("icon/product.ab", icon, go, sprite =>
        {
            SetSprite(go, sprite);
            if (nativeSize)
                go.GetComponent<Image>().SetNativeSize();
        });
    }

    /// <summary>
    /// path 为 "texture/名字"：从 "texture/名字.ab" 加载贴图
    /// </summary>
    public static void SetTexture(GameObject go, string path)
    {
        // The asset name is null, so which texture comes from the bundle is left to
        // LoadAssetFromAB.
        ResMgr.Ins.LoadAssetFromAB<Texture>(path + ".ab", null, go, texture => SetTexture(go, texture));
    }

    public static void SetTexture(GameObject go, Texture texture)
    {
        go.GetComponent<RawImage>().texture = texture;
    }

    public static void SetProgressBar(GameObject go, float value)
    {
        // Writes the Image's fillAmount, so the widget needs a filled Image.
        go.GetComponent<Image>().fillAmount = value;
    }

    public static void SetSlider(GameObject go, float value)
    {
        // Same as SetProgressBar: the slider here is a filled Image, not a Slider component.
        go.GetComponent<Image>().fillAmount = value;
    }
    #endregion
}
