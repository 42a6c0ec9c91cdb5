/*
 * Displays a reward popup for one shop entry: a role model, a trail icon, a watermark icon, or a
 * suit that combines them side by side, with a row of level stars underneath. ShowItem resolves
 * the shop config into an UpItemInfo and asks ViewMgr to open the panel. onShow then routes on the
 * shop's tabType to the matching Set method. Each Set method records the level and max level that
 * SetStar reads afterwards. Update counts down a short delay before background clicks may hide the
 * panel. onHide's Clear destroys the spawned model and effects and resets that state, so the next
 * show starts fresh.
 */
using System.Collections.Generic;
using cfg;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// ReSharper disable ArrangeStaticMemberQualifier

public class RoleUpPanel : View
{
    public class UpItemInfo
    {
        public ShopCfg Shop;
        public ResSuitCfg ResSuit;
        public RoleResCfg RoleRes;
    }

    /// <summary>
    /// Payload passed to onShow. For tabType 5 only ResSuit is filled; for 1, 3 and 4 only RoleRes
    /// is filled.
    /// </summary>
    private UpItemInfo _info;
    /// <summary>
    /// Becomes true in Update once the countdown in duration runs out, and is reset by Clear;
    /// _On_Click ignores clicks until then.
    /// </summary>
    private bool canclick = false;

    private GameObject m_bg;

    private GameObject txt_close;
    private GameObject m_star_root;
    private GameObject[] m_level_star;
    private GameObject m_level_starObj;
    private GameObject m_role_root;
    private GameObject m_effect_root;
    private GameObject m_water_mark_root;
    private GameObject m_role_res_root;
    private GameObject m_role_effect_root;
    private GameObject m_water_mark_effect_root;
    private GameObject m_effect_res_root;
    private GameObject m_effect_effect_root;
    private GameObject m_water_mark_res_root;

    /// <summary>
    /// Display roots used by the current suit, in the order watermark, role, effect; positions are
    /// assigned by index.
    /// </summary>
    List<GameObject> roots = new List<GameObject>();

    protected override void onInit()
    {
        // All three display roots start hidden; onShow activates only the ones the item needs.
        ClickListener.Get(m_bg).onClick = _On_Click;
        m_role_root.SetActive(false);
        m_effect_root.SetActive(false);
        m_water_mark_root.SetActive(false);
    }

    public override void _SetRenderSort(int RendingSort)
    {
        // The incoming value is ignored, so this panel always sorts at 7.
        base._SetRenderSort(7);
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // param is expected to be an UpItemInfo with Shop set, because the switch below
        // dereferences it without a null check.
        _info = param as UpItemInfo;

        // These codes match the ones ShowItem builds. Single items are centred at (0, -50); any
        // other tabType shows no item, only the star logic.
        switch (_info.Shop.tabType)
        {
            case 5: SetSuit(_info.ResSuit); break;
            case 1:
                m_role_root.transform.localPosition = new Vector3(0, -50);
                SetRole(_info.RoleRes);
                break;
            case 3:
                m_effect_root.transform.localPosition = new Vector3(0, -50);
                SetTrailEffect(_info.RoleRes);
                break;
            case 4:
                m_water_mark_root.transform.localPosition = new Vector3(0, -50);
                SetWaterMark(_info.RoleRes);
                break;
        }

        // This must run after the Set calls because they write _currentLevel and _levelMax. For a
        // suit, the last part with a non-empty path or icon decides the stars.
        SetStar();
    }
    protected override void onHide(string childView = null)
    {
        Clear();
    }

    /// <summary>
    /// 设置头像
    /// </summary>
    private void SetRole(RoleResCfg roleResCfg)
    {
		
        // The upgrade effect plays before the path check, so it still appears when no model is
        // loaded.
        EffectMgr.Ins.PlayEffect("effect/jiaoseshengji_01.ab", m_role_effect_root.transform);
        m_role_root.SetActive(true);
        // Removes the model left from an earlier show before a new one is requested.
        if (m_role_res_root.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(m_role_res_root.transform.GetChild(0).gameObject);
        }
        // With an empty path the root stays visible but the level fields keep their previous
        // values.
        if (string.IsNullOrEmpty(roleResCfg.path))
        {
            return;
        }
        
        _currentLevel = roleResCfg.level;
        _levelMax = roleResCfg.maxLevel;

        // Loading is asynchronous, so the model appears later than the effect and after SetStar
        // has run.
        ResMgr.Ins.CreateFromAB("role/" + roleResCfg.path + ".ab", null, (o) =>
        {
            var go = o as GameObject;
            go.SetActive(false);
            // The object is inactive while it is reparented without keeping world position, then
            // its scale and offset are reset to sit at the root's origin.
            go.transform.SetParent(m_role_res_root.transform, false);
            go.SetActive(true);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.layer = LayerMask.NameToLayer("UI");
            // go.layer only changes the root object, so Setting pushes the UI layer down to every
            // descendant.
            Setting(go.transform);
            // The particle render-queue fixer is optional on loaded models.
            RenderQueueFixerInUIForParticle fixer = go.GetComponent<RenderQueueFixerInUIForParticle>();
            if (fixer)
            {
                fixer.StartSetting();
            }
        });
    }

    /// <summary>
    /// Walks depth-first through the hierarchy and sets every descendant of t, but not t itself.
    /// </summary>
    static void Setting(Transform t)
    {
        for (int i = 0, imax = t.childCount; i < imax; ++i)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = LayerMask.NameToLayer("UI");
            Setting(child);
        }
    }

    /// <summary>
    /// 设置拖尾
    /// </summary>
    private void SetTrailEffect(RoleResCfg roleResCfg)
    {
        m_effect_root.SetActive(true);
        if (string.IsNullOrEmpty(roleResCfg.icon))
        {
            return;
        }
        _currentLevel = roleResCfg.level;
        _levelMax = roleResCfg.maxLevel;
        SetProductSprite(m_effect_res_root, roleResCfg.icon, false);
        EffectMgr.Ins.PlayEffect("effect/jiaoseshengji_01.ab", m_effect_effect_root.transform);
    }

    /// <summary>
    /// 设置水印
    /// </summary>
    private void SetWaterMark(RoleResCfg roleResCfg)
    {
        m_water_mark_root.SetActive(true);
        if (string.IsNullOrEmpty(roleResCfg.icon))
        {
            return;
        }
        _currentLevel = roleResCfg.level;
        _levelMax = roleResCfg.maxLevel;
        SetProductSprite(m_water_mark_res_root, roleResCfg.icon, false);
        EffectMgr.Ins.PlayEffect("effect/jiaoseshengji_01.ab", m_water_mark_effect_root.transform);
    }

    /// <summary>
    /// 特殊的套装展示
    /// </summary>
    private void SetSuit(ResSuitCfg suit)
    {
        // The first pass only counts the configured parts, so positions can be spread across width
        // 400 before anything is shown.
        if (suit.watermark > 0) { roots.Add(m_water_mark_root); }
        if (suit.headSkin > 0) { roots.Add(m_role_root); }
        if (suit.effect > 0) { roots.Add(m_effect_root); }
        float[] poss = GameConst.culcPos(roots.Count, 400);
        for (int i = 0; i < roots.Count;i++ ) { roots[i].transform.localPosition = new Vector3(poss[i], -50); }
        // Each part with an id above zero is then looked up and displayed at the position chosen
        // above.
        if (suit.watermark > 0) { roots.Add(m_water_mark_root); SetWaterMark(RoleResCfg.Get(suit.watermark)); }
        if (suit.headSkin > 0) { roots.Add(m_role_root); SetRole(RoleResCfg.Get(suit.headSkin)); }
        if (suit.effect > 0) { roots.Add(m_effect_root); SetTrailEffect(RoleResCfg.Get(suit.effect)); }
    }

    private void Clear()
    {
        // Only the first child of the model root and of each effect root is destroyed; the icon
        // roots are not touched here.
        if (m_role_res_root.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(m_role_res_root.transform.GetChild(0).gameObject);
        }
        if (m_role_effect_root.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(m_role_effect_root.transform.GetChild(0).gameObject);
        }
        if (m_effect_effect_root.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(m_effect_effect_root.transform.GetChild(0).gameObject);
        }
        if (m_water_mark_effect_root.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(m_water_mark_effect_root.transform.GetChild(0).gameObject);
        }
        m_role_root.SetActive(false);
        m_effect_root.SetActive(false);
        m_water_mark_root.SetActive(false);
        _currentLevel = -1;
        _levelMax = -1;
        canclick = false;
        // Restores the half-second delay so the next show again ignores early clicks.
        duration = 0.5f;
        roots.Clear();
    }

    /// <summary>
    /// Uses the shop's own itemId as the resource id; an unknown shopId does nothing.
    /// </summary>
    public static void ShowItem(int shopId)
    {
        ShopCfg cfg = ShopCfg.Get(shopId);
        if (cfg == null) { return; }
        ShowItem(cfg, cfg.itemId);
    }

    public static void ShowItem(int shopId, int resId)
    {
        ShopCfg cfg = ShopCfg.Get(shopId);
        if (cfg == null) { return; }
        ShowItem(cfg, resId);
    }

    /// <summary>
    /// shop must be non-null. resId names a ResSuitCfg for tabType 5 and a RoleResCfg otherwise;
    /// other tab types open nothing.
    /// </summary>
    public static void ShowItem(ShopCfg shop, int resId)
    {
        if (shop.tabType == 5)
        {
            var info = new UpItemInfo();
            info.Shop = shop;
            info.ResSuit = ResSuitCfg.Get(resId);
            ViewMgr.Ins.ShowView<RoleUpPanel>(info, false);
        }
        else if (shop.tabType == 1 || shop.tabType == 3 || shop.tabType == 4)
        {
            var info = new UpItemInfo();
            info.Shop = shop;
            info.RoleRes = RoleResCfg.Get(resId);
            ViewMgr.Ins.ShowView<RoleUpPanel>(info, false);
        }
    }

    private void SetStar()
    {
        // A max level of 0 hides the star root but still runs the layout below; -1 (the reset
        // value) returns immediately.
        m_star_root.SetActive(_levelMax > 0);
        if (_levelMax < 0)
        {
            return;
        }
        float[] poss = GameConst.culcPos(_currentLevel,42);
        for (int i = 0; i < m_level_star.Length; i++)
        {
            // Stars beyond the positions returned stay hidden, and only the first _currentLevel
            // stars are moved, to the negated offsets.
            m_level_star[i].SetActive(i < poss.Length);
            if (i < _currentLevel)
            {
                m_level_star[i].transform.localPosition = new Vector3(-poss[i], 0f);
            }
        }
    }

    private int _levelMax = -1;
    private int _currentLevel = -1;

    private float duration = 0.5f;
    /// <summary>
    /// The check happens before the decrement. At 60 fps (about 0.0167 s per frame), 0.5 drops
    /// below zero after about 31 frames, and canclick turns true on the following frame.
    /// </summary>
    private void Update()
    {
        if (canclick) { return; }
        if (duration < 0f) { canclick = true; }
        duration -= Time.deltaTime;
    }

    protected override void Awake()
    {
        base.Awake();
        // The indices must match the order of objects in the prefab's GameObjectData; entry 3
        // supplies both the star list and its container.
        var v = gameObject.GetComponent<GameObjectData>();
        this.m_bg = v.GameObjects[0].gameObject;
        this.txt_close = v.GameObjects[1].gameObject;
        this.m_star_root = v.GameObjects[2].gameObject;
        this.m_level_star = v.GameObjects[3].gameObject.GetComponent<UIGameObjectList>().objects;
        this.m_level_starObj = v.GameObjects[3].gameObject;
        this.m_role_root = v.GameObjects[4].gameObject;
        this.m_effect_root = v.GameObjects[5].gameObject;
        this.m_water_mark_root = v.GameObjects[6].gameObject;
        this.m_role_res_root = v.GameObjects[7].gameObject;
        this.m_role_effect_root = v.GameObjects[8].gameObject;
        this.m_water_mark_effect_root = v.GameObjects[9].gameObject;
        this.m_effect_res_root = v.GameObjects[10].gameObject;
        this.m_effect_effect_root = v.GameObjects[11].gameObject;
        this.m_water_mark_res_root = v.GameObjects[12].gameObject;
        // Registers the panel with the view manager, which ShowItem later asks to show it.
        ViewMgr.Ins.addView(this);
    }

    private void _On_Click(GameObject go)
    {
        // Clicks on the background hide the panel only after the delay has elapsed.
        if (canclick) { Hide(); }
    }
}
