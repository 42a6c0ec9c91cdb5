/*
 * Shows the detail page for one shop item, which can be a role skin, an effect, a watermark or a
 * suit. onShow takes the ShopCfg and InitData derives the owned resource id, its level, fragment
 * counts and price from RoleMgr, then sets which buttons appear. Buttons send requests through
 * Client2Gs, and replies arrive on the static message handlers that onShow subscribes and onHide
 * removes, which refresh the state through SetData. A preview loads role, effect and watermark
 * prefabs through SetRes behind a mask fade, then loops the role along twenty path points. The
 * left and right buttons browse levels through BirthAni.
 */
using cfg;
using DG.Tweening;
using gs.shop.msg;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 资源物品详情界面
/// </summary>
public class ShopItemInfoPanel : View
{
    /// <summary>
    /// _markId is the shop item's base resource id and _resId is the id the player owns. Level ids
    /// run on from the base id, so BirthAni previews level n as _markId + n - 1. For example, base
    /// 1001 at level 3 gives 1003. _currentlevel is the level being previewed and _level is the
    /// level owned.
    /// </summary>
    private int _shopId, _resId, _markId, _level, _levelMax, _fragId, _currentFrag, _needFrag, _levelConsume, _priceType, _nextId;
    private float _buyConsume;
    /// <summary>
    /// _canClick blocks the level arrows while a preview reloads. Only SetRole's load callback sets
    /// it back to true. _compound tells whether the base resource uses fragments, which picks the
    /// compound button over the plain buy button.
    /// </summary>
    private bool _isHas, _isUse, _canClick = true, _compound;
    private ShopCfg _shopCfg;
    private RoleMgr _roleMgr;

    /// <summary>
    /// Both lists are rebuilt on each show from the configs whose flagId equals _markId.
    /// </summary>
    private List<ResSuitCfg> _resSuitCfgList = new List<ResSuitCfg>();
    private List<RoleResCfg> _roleResCfgList = new List<RoleResCfg>();
    private int _currentlevel;
    private string _rolePath, _effectPath, _waterMarkPath;
    /// <summary>
    /// These are twenty local positions copied from m_path in onInit, used as the waypoints of the
    /// looping Move tween.
    /// </summary>
    private Vector3[] _paths;
    /// <summary>
    /// This sequence fades the mask in and out around preview reloads. It is killed and rebuilt
    /// each time the preview changes.
    /// </summary>
    private Sequence _sequenceBirth;
    private RoleSkin _roleSkin;
    private GameObject _effectroot;
    private Tweener _tweener;
    private int _waterMarkId;
    private Material _uiDefaultMat, _skinMaskMat;
    /// <summary>
    /// The material is created on first use and reused to put the watermark image back to the
    /// default shader after a mask-skin material was applied.
    /// </summary>
    private Material UiDefaultMat { get { return _uiDefaultMat ?? (_uiDefaultMat = new Material(Shader.Find("UI/Default"))); } }

    #region -------------------- Component --------------------
    [SerializeField]
    private GameObject btn_return;

    [SerializeField]
    private GameObject btn_left;

    [SerializeField]
    private GameObject btn_right;

    [SerializeField]
    private GameObject m_icon;

    [SerializeField]
    private GameObject[] m_stars;

    [SerializeField]
    private GameObject m_starsObj;

    [SerializeField]
    private GameObject btn_level_up;

    [SerializeField]
    private GameObject m_consume;

    [SerializeField]
    private GameObject m_bg;

    [SerializeField]
    private GameObject btn_buy_level;

    [SerializeField]
    private GameObject btn_use;

    [SerializeField]
    private GameObject txt_use;

    [SerializeField]
    private GameObject btn_delete;

    [SerializeField]
    private GameObject btn_buy_no_level;

    [SerializeField]
    private GameObject m_can_level;

    [SerializeField]
    private GameObject m_level_exp;

    [SerializeField]
    private GameObject m_level_progress;

    [SerializeField]
    private GameObject txt_level_progress;

    [SerializeField]
    private GameObject m_star;

    [SerializeField]
    private GameObject txt_level_consume;

    [SerializeField]
    private GameObject txt_buy_consume;

    [SerializeField]
    private GameObject m_consume_level;

    [SerializeField]
    private GameObject[] m_path;

    [SerializeField]
    private GameObject m_pathObj;

    [SerializeField]
    private GameObject scp_watermark;

    [SerializeField]
    private GameObject txt_title;

    [SerializeField]
    private GameObject m_mask;

    [SerializeField]
    private GameObject[] m_stars_bg;

    [SerializeField]
    private GameObject m_stars_bgObj;

    [SerializeField]
    private GameObject m_frag_icon;

    [SerializeField]
    private GameObject m_btns;

    #endregion

    protected override void Awake()
    {
        base.Awake();
        // The GameObjects array must keep this index order. Entries 4, 21 and 25 also carry a
        // UIGameObjectList whose objects give the star, path point and star background arrays.
        var data = gameObject.GetComponent<GameObjectData>();
        btn_return = data.GameObjects[0];
        btn_left = data.GameObjects[1];
        btn_right = data.GameObjects[2];
        m_icon = data.GameObjects[3];
        m_stars = data.GameObjects[4].GetComponent<UIGameObjectList>().objects;
        m_starsObj = data.GameObjects[4];
        btn_level_up = data.GameObjects[5];
        m_consume = data.GameObjects[6];
        m_bg = data.GameObjects[7];
        btn_buy_level = data.GameObjects[8];
        btn_use = data.GameObjects[9];
        txt_use = data.GameObjects[10];
        btn_delete = data.GameObjects[11];
        btn_buy_no_level = data.GameObjects[12];
        m_can_level = data.GameObjects[13];
        m_level_exp = data.GameObjects[14];
        m_level_progress = data.GameObjects[15];
        txt_level_progress = data.GameObjects[16];
        m_star = data.GameObjects[17];
        txt_level_consume = data.GameObjects[18];
        txt_buy_consume = data.GameObjects[19];
        m_consume_level = data.GameObjects[20];
        m_path = data.GameObjects[21].GetComponent<UIGameObjectList>().objects;
        m_pathObj = data.GameObjects[21];
        scp_watermark = data.GameObjects[22];
        txt_title = data.GameObjects[23];
        m_mask = data.GameObjects[24];
        m_stars_bg = data.GameObjects[25].GetComponent<UIGameObjectList>().objects;
        m_stars_bgObj = data.GameObjects[25];
        m_frag_icon = data.GameObjects[26];
        m_btns = data.GameObjects[27];
        ViewMgr.Ins.addView(this);
    }

    protected override void onInit()
    {
        UIEventListener.Get(btn_return).onClick = Close;
        UIEventListener.Get(btn_level_up).onClick = OnLevelUp;
        UIEventListener.Get(btn_left).onClick = OnLeft;
        UIEventListener.Get(btn_right).onClick = Onright;
        UIEventListener.Get(btn_buy_level).onClick = OnCompound;
        UIEventListener.Get(btn_use).onClick = OnUse;
        UIEventListener.Get(btn_delete).onClick = Ondel;
        UIEventListener.Get(btn_buy_no_level).onClick = OnBuy;

      

        m_icon.GetComponent<Image>().enabled = false;
        _roleMgr = Singleton<RoleMgr>.Ins;

        // m_path must hold at least twenty entries, because every index of _paths reads one.
        _paths = new Vector3[20];
        for (int i = 0; i < _paths.Length; i++)
        {
            _paths[i] = m_path[i].transform.localPosition;
        }

    }

    //解锁
    private void OnBuy(GameObject go)
    {
        // Currency is checked on the client before confirming. Price type 3 is compared with gold
        // (alert 18) and type 2 with diamonds (alert 19), and any other type skips the check. The
        // discount is a percentage: buyPrice 100 with discount 80 needs ceil(80) = 80, and a
        // discount of 0 or below means full price.
        if (_shopCfg.priceType == 3)
        {
            if ((_shopCfg.discount <= 0 && _roleMgr.Gold < _shopCfg.buyPrice) || (_shopCfg.discount > 0 && _roleMgr.Gold < Mathf.Ceil(_shopCfg.buyPrice * _shopCfg.discount * 0.01f)))
            {
                AlertBox.Show(18);
                return;
            }
        }
        else if (_shopCfg.priceType == 2)
        {
            if ((_shopCfg.discount <= 0 && _roleMgr.Diamond < _shopCfg.buyPrice) || ((_shopCfg.discount > 0 && _roleMgr.Diamond < Mathf.Ceil(_shopCfg.buyPrice * _shopCfg.discount * 0.01f))))
            {
                AlertBox.Show(19);
                return;
            }
        }

        string msg = Utils.GetString(17);
        // The buy request goes out only if the player confirms the dialog. SBuyItemHandle
        // refreshes the page when the reply arrives.
        MessageBoxPanel.Show(msg, () =>
        {
            CBuyItem requst = new CBuyItem();
            requst.shopId = _shopCfg.id;
            Client2Gs.Ins.Send(requst);
        });
    }

    //卸载
    private void Ondel(GameObject go)
    {
        // No local state changes here. The page updates only when the server's change messages
        // reach the handlers subscribed in onShow.
        CUnloadShop requst = new CUnloadShop();
        requst.shopId = _shopId;
        Client2Gs.Ins.Send(requst);
    }

    //装备
    private void OnUse(GameObject go)
    {
        CUseShop requst = new CUseShop();
        requst.shopId = _shopId;
        Client2Gs.Ins.Send(requst);
    }

    //碎片兑换
    private void OnCompound(GameObject go)
    {
        int fragid, fragNum, hasFrag;
        // Tab type 5 reads suit configs and every other tab reads role resource configs, both by
        // the base item id.
        if (_shopCfg.tabType == 5)
        {
            var resSuitCfg = ResSuitCfg.Get(_shopCfg.itemId);
            fragid = resSuitCfg.fragId;
            fragNum = resSuitCfg.fragNum;
        }
        else
        {
            var roleResCfg = RoleResCfg.Get(_shopCfg.itemId);
            fragid = roleResCfg.fragId;
            fragNum = roleResCfg.fragNum;
        }
        // TryGetValue leaves hasFrag at 0 when the player has no entry for this fragment, so a
        // missing entry fails the check.
        Singleton<RoleMgr>.Ins.Fragment.TryGetValue(fragid, out hasFrag);
        if (hasFrag < fragNum)
        {
            AlertBox.Show(120);
            return;
        }

        CCompound request = new CCompound();
        request.shopId = _shopId;
        Client2Gs.Ins.Send(request);
    }
    protected override void onShow(object param = null, string childView = null)
    {
        m_mask.GetComponent<RenderQueueFixerInUIForParticle>().StartSetting();
        // The preview paths are cleared before the null check, so a show without a ShopCfg leaves
        // no stale paths and does nothing else.
        _shopCfg = param as ShopCfg;
        _rolePath = string.Empty;
        _effectPath = string.Empty;
        _waterMarkPath = string.Empty;
        _waterMarkId = 0;
        if (_shopCfg == null)
        {
            return;
        }
        SetLabelText(txt_title, _shopCfg.name);
        // InitData must run first, because the filtering and max-level lookups below use the
        // _markId and _resId it sets.
        InitData();
        _roleResCfgList.Clear();
        _resSuitCfgList.Clear();
        if (_shopCfg.tabType == 5)
        {
            List<ResSuitCfg> cfgs = ResSuitCfg.GetAllList();
            for (int i = 0; i < cfgs.Count; i++)
            {
                if (_markId == cfgs[i].flagId)
                {
                    _resSuitCfgList.Add(cfgs[i]);
                }
            }
            // The max level and the fragment flag come from the config of the owned id, or of the
            // base id when the item is not owned.
            ResSuitCfg resSuitCfg = ResSuitCfg.Get(_resId);
            _levelMax = resSuitCfg.maxLevel;
            _compound = resSuitCfg.fragId > 0;
        }
        else
        {
            List<RoleResCfg> cfgs = RoleResCfg.GetAllList();
            for (int i = 0; i < cfgs.Count; i++)
            {
                if (_markId == cfgs[i].flagId)
                {
                    _roleResCfgList.Add(cfgs[i]);
                }
            }
            _levelMax = RoleResCfg.Get(_resId).maxLevel;
            _compound = RoleResCfg.Get(_resId).fragId > 0;
        }
        // The preview starts at the owned level.
        _currentlevel = _level;
        // These subscriptions are removed in onHide, so each show must be paired with a hide to
        // keep one handler per message.
        SUpLevel.handler += SUpLevelHandle;
        SFragmentChange.handler += SFragmentChangeHandle;
        SRoleResChange.handler += SRoleShopChangeHandle;
        SRoleSuitChange.handler += SRoleSuitChangeHandle;
        SCompound.handler += SCompoundHandle;
        SUseShop.handler += SUseShopChangeHandle;
        SBuyItem.handler += SBuyItemHandle;
        SetStarBgData();
        SetbtnData();
        SetCanLevelData();
        m_star.SetActive(_levelMax > 0);
        // The mask is faded in here, but SetRole and SetWaterMark load at once rather than as
        // sequence callbacks. SetRole's load callback later fades the mask back out.
        SetPath(_resId);
        _tweener.Kill(false);
        _sequenceBirth.Kill(false);
        _sequenceBirth = DOTween.Sequence();
        _sequenceBirth.Append(m_mask.GetComponent<Image>().DOFade(1, 0.3f));
        SetRole();
        SetWaterMark();
        FragmentCfg fragmentCfg = FragmentCfg.Get(_fragId);
        if (fragmentCfg != null)
        {
            SetFragSprite(m_frag_icon, fragmentCfg.icon);
        }
        btn_return.GetComponent<RenderQueueFixerInUIForParticle>().StartSetting();
        m_btns.GetComponent<RenderQueueFixerInUIForParticle>().StartSetting();

        // The watermark image is reset to the default material with its Mask on, and
        // SetWaterMark's load callback may switch it to the mask shader.
        var scp_Image = scp_watermark.GetComponent<Image>();
        scp_Image.material = UiDefaultMat;
        scp_Image.GetComponent<Mask>().enabled = true;
    }

    private void SetPath(int itemId)
    {
        // A suit names its head skin, effect and watermark as role resource ids, and an id of 0 or
        // less means that part is empty.
        if (_shopCfg.tabType == 5)
        {
            ResSuitCfg resSuitCfg = ResSuitCfg.Get(itemId);
            _rolePath = resSuitCfg.headSkin > 0 ? RoleResCfg.Get(resSuitCfg.headSkin).path : string.Empty;
            _effectPath = resSuitCfg.effect > 0 ? RoleResCfg.Get(resSuitCfg.effect).path : string.Empty;
            _waterMarkPath = resSuitCfg.watermark > 0 ? RoleResCfg.Get(resSuitCfg.watermark).path : string.Empty;
            _waterMarkId = resSuitCfg.watermark;
        }
        else
        {
            RoleResCfg roleResCfg = RoleResCfg.Get(itemId);
            if (roleResCfg == null)
            {
                // When the config is missing, the method returns before the role and effect
                // fallbacks run.
                return;
            }
            // Only the path for this tab's kind is overwritten. The other paths keep their earlier
            // values between BirthAni calls, so browsing effect levels keeps the same role.
            if (_shopCfg.tabType == 1)
            {
                _rolePath = roleResCfg.path;
            }
            else if (_shopCfg.tabType == 3)
            {
                _effectPath = roleResCfg.path;
            }
            else if (_shopCfg.tabType == 4)
            {
                _waterMarkPath = roleResCfg.path;
                _waterMarkId = itemId;
            }
        }

        if (string.IsNullOrEmpty(_rolePath))
        {
            // The fallback role is the player's own head skin, or id 11 when the player has none.
            int defaultId = _roleMgr.headSkin > 0 ? _roleMgr.headSkin : 11;
            RoleResCfg roleResCfg = RoleResCfg.Get(defaultId);
            _rolePath = roleResCfg.path;
        }
        if (string.IsNullOrEmpty(_effectPath))
        {
            // The effect falls back to the player's equipped effect, if that config exists. The
            // watermark has no fallback, so an empty watermark path loads nothing.
            RoleResCfg roleResCfg = RoleResCfg.Get(_roleMgr.Effect);
            if (roleResCfg != null)
            {
                _effectPath = roleResCfg.path;
            }
        }
    }

    //升级返回
    private void SUpLevelHandle(SUpLevel msg)
    {
        // The preview moves up with the new level. SetData then reads _level and _resId again from
        // RoleMgr through InitData.
        _level++;
        _resId++;
        _currentlevel++;
        SetData();
        BirthAni();
        RoleUpPanel.ShowItem(_shopId, _resId);
    }
    protected override void onHide(string childView = null)
    {
        SUpLevel.handler -= SUpLevelHandle;
        SFragmentChange.handler -= SFragmentChangeHandle;
        SRoleResChange.handler -= SRoleShopChangeHandle;
        SRoleSuitChange.handler -= SRoleSuitChangeHandle;
        SCompound.handler -= SCompoundHandle;
        SUseShop.handler -= SUseShopChangeHandle;
        SBuyItem.handler -= SBuyItemHandle;
        // Only the path-loop tween is killed here. Adding Color.black raises the mask's alpha by
        // 1, so it is opaque when the view next appears.
        _tweener.Kill(false);
        var scp_mask = m_mask.GetComponent<Image>();
        scp_mask.color += Color.black;
        var scp_Image = scp_watermark.GetComponent<Image>();
        scp_Image.material = UiDefaultMat;
        scp_Image.GetComponent<Mask>().enabled = true;
    }
    //碎片兑换返回
    private void SCompoundHandle(SCompound msg)
    {
        // After a compound the preview snaps back to the owned level and reloads.
        _currentlevel = _level;
        SetData();
        BirthAni();
    }

    //部件更改返回
    private void SRoleSuitChangeHandle(SRoleSuitChange msg)
    {
        SetData();
    }

    private void SRoleShopChangeHandle(SRoleResChange msg)
    {
        SetData();
    }
    private void SFragmentChangeHandle(SFragmentChange msg)
    {
        SetData();
    }

    private void SUseShopChangeHandle(SUseShop msg)
    {
        SetData();
    }

    private void SBuyItemHandle(SBuyItem msg)
    {
        SetData();
    }
    private void Close(GameObject go)
    {
        Hide();
    }

    private void OnLeft(GameObject go)
    {
        // Browsing is refused while a reload is pending, at level 1, or when the loaded role had
        // no RoleSkin, because SetRole only re-enables clicks once a RoleSkin is found.
        if (!_canClick || _currentlevel == 1 || _roleSkin == null)
        {
            return;
        }
        _currentlevel--;
        _canClick = false;
        BirthAni();
    }

    private void Onright(GameObject go)
    {
        if (!_canClick || _currentlevel == _levelMax || _roleSkin == null)
        {
            return;
        }
        _currentlevel++;
        _canClick = false;
        BirthAni();
    }

    private void BirthAni()
    {
        // Levels map to ids in order from the base id. The sequence fades the mask to opaque over
        // 0.3 s before SetRole and SetWaterMark swap the prefabs, so the change happens out of
        // sight.
        SetPath(_markId + _currentlevel - 1);
        _tweener.Kill(false);
        _sequenceBirth.Kill(false);
        _sequenceBirth = DOTween.Sequence();
        _sequenceBirth.Append(m_mask.GetComponent<Image>().DOFade(1, 0.3f));
        _sequenceBirth.AppendCallback(SetRole);
        _sequenceBirth.AppendCallback(SetWaterMark);
    }

    //金币解锁升级
    private void OnLevelUp(GameObject go)
    {
        CUpLevel request = new CUpLevel();
        // The cost of the next level is read from the config at _resId + 1, the same
        // consecutive-id rule used by the level-up handler.
        int nextId = _resId + 1;

        int fragid, fragNum, hasFrag, golds;
        if (_shopCfg.tabType == 5)
        {
            var resSuitCfg = ResSuitCfg.Get(nextId);
            fragid = resSuitCfg.fragId;
            fragNum = resSuitCfg.fragNum;
            golds = resSuitCfg.gold;
        }
        else
        {
            var roleResCfg = RoleResCfg.Get(nextId);
            fragid = roleResCfg.fragId;
            fragNum = roleResCfg.fragNum;
            golds = roleResCfg.gold;
        }
        // Fragments are checked before gold, so a player short of both sees alert 120.
        Singleton<RoleMgr>.Ins.Fragment.TryGetValue(fragid, out hasFrag);
        if (hasFrag < fragNum)
        {
            AlertBox.Show(120);
            return;
        }
        if (Singleton<RoleMgr>.Ins.Gold < golds)
        {
            AlertBox.Show(18);
            return;
        }
        request.shopId = _shopId;
        Client2Gs.Ins.Send(request);
    }

    /// <summary>
    /// The data and buttons are refreshed without reloading the preview prefabs.
    /// </summary>
    private void SetData()
    {
        InitData();
        SetbtnData();
        SetCanLevelData();
    }

    //星星显示
    private void SetStarData()
    {
        // This runs from SetRole's load callback, once the previewed level's role is in place. The
        // level-up button shows only while previewing the owned level, below max, with enough
        // fragments.
        btn_left.SetActive(_currentlevel > 1);
        btn_right.SetActive(_currentlevel < _levelMax);
        if (_currentlevel == _level && _level < _levelMax && _isHas && _currentFrag >= _needFrag)
        {
            btn_level_up.SetActive(true);
        }
        else
        {
            btn_level_up.SetActive(false);
        }
        // m_stars must have at least _levelMax entries. Stars up to the previewed level light up.
        for (int i = 0; i < _levelMax; i++)
        {
            m_stars[i].SetActive(i < _currentlevel);
        }
    }

    //星星背景显示
    private void SetStarBgData()
    {
        if (_levelMax < 0)
        {
            return;
        }
        // Stars and their backgrounds get the same x positions, taken from culcPos and negated.
        // m_stars must be at least as long as m_stars_bg, because both are indexed in one loop.
        var pos = GameConst.culcPos(_levelMax, 42);
        for (int i = 0; i < m_stars_bg.Length; i++)
        {
            m_stars_bg[i].SetActive(i < pos.Length);
            m_stars[i].SetActive(i < pos.Length);
            if (i < pos.Length)
            {
                m_stars[i].transform.localPosition = new Vector3(-pos[i], 0, 0);
                m_stars_bg[i].transform.localPosition = new Vector3(-pos[i], 0, 0);
            }
        }
    }

    private void SetbtnData()
    {
        // For example, owning level 2 of 3 with 5 of 5 fragments while previewing level 2 shows
        // level-up and hides use and unload. Browsing to another level hides level-up and brings
        // use or unload back.
        var bl = _isHas && _levelMax > 0 && _currentFrag >= _needFrag && _level < _levelMax && _currentlevel == _level;
        btn_level_up.SetActive(bl);
        // An unowned item shows either compound or plain buy, chosen by whether its base config
        // uses fragments.
        btn_buy_level.SetActive(!_isHas && _compound);
        btn_use.SetActive(_isHas && !_isUse && !bl);
        btn_delete.SetActive(_isHas && _isUse && !bl);
        btn_buy_no_level.SetActive(!_isHas && !_compound);
        if (bl)
        {
            SetLabelText(txt_level_consume, _levelConsume);
        }
        // The fragment progress area is hidden once the owned level reaches the max.
        m_level_exp.SetActive(!(_level == _levelMax));
    }

    private void SetCanLevelData()
    {
        // The fragment section appears only when InitData found a fragment id, which happens only
        // for fragment-based items.
        m_can_level.SetActive(_fragId > 0);
        btn_left.SetActive(_currentlevel > 1);
        btn_right.SetActive(_currentlevel < _levelMax);
    }

    private int ChooseResId(int markId)
    {
        if (_shopCfg.tabType == 5)
        {
            // RoleSuit and RoleRes map a base item id to the id the player owns. An unowned item
            // falls back to the base id, so its level is the base config's level.
            if (_roleMgr.RoleSuit.ContainsKey(markId))
            {
                return _roleMgr.RoleSuit[markId];
            }
        }
        else
        {
            if (_roleMgr.RoleRes.ContainsKey(markId))
            {
                return _roleMgr.RoleRes[markId];
            }
        }
        return markId;
    }

    /// <summary>
    /// The config for resid must exist, because its level is read without a null check.
    /// </summary>
    private int ChooseResLevel(int resid)
    {
        {
            if (_shopCfg.tabType == 5)
            {
                var resSuitCfg = ResSuitCfg.Get(resid);
                return resSuitCfg.level;
            }
            else
            {
                var roleResCfg = RoleResCfg.Get(resid);
                return roleResCfg.level;
            }
        }

    }

    private bool IsHas(int markid)
    {
        if (_shopCfg.tabType == 5)
        {
            return _roleMgr.RoleSuit.ContainsKey(markid);
        }
        else
        {
            return _roleMgr.RoleRes.ContainsKey(markid);
        }
    }

    private bool IsUsing(int id)
    {
        // This returns true when any value in UseResSuitDic equals id, whatever the tab type.
        // InitData passes the base id.
        return _roleMgr.UseResSuitDic.ContainsValue(id);
    }
    private bool CanLevel(int id)
    {

        // An item counts as fragment-based when its base config has a fragment id above 0.
        if (_shopCfg.tabType == 5)
        {
            var resSuitCfg = ResSuitCfg.Get(id);
            return resSuitCfg.fragId > 0;
        }
        else
        {
            var roleResCfg = RoleResCfg.Get(id);
            return roleResCfg.fragId > 0;
        }
    }

    private void InitData()
    {
        ShopCfg shopCfg = _shopCfg;

        _shopId = shopCfg.id;
        _markId = shopCfg.itemId;
        _resId = ChooseResId(_markId);
        _level = ChooseResLevel(_resId);
        bool canLevel = CanLevel(_markId);
        _isHas = IsHas(_markId);
        _isUse = IsUsing(_markId);
        int homeStoreLevel = Singleton<BoxMgr>.Ins.BoxStoreLevel;
        // Fragment and cost fields are zeroed first, so items that do not use fragments show no
        // values left from an earlier show.
        _needFrag = 0;
        _currentFrag = 0;
        _nextId = 0;
        _levelConsume = 0;
        _fragId = 0;
        if (canLevel)
        {
            if (_shopCfg.tabType == 5)
            {
                ResSuitCfg resSuitCfg = ResSuitCfg.Get(_resId);
                _nextId = resSuitCfg.nextId;

                // For an owned item with a next level, the fragments and gold shown are those of
                // the next level. Otherwise, for an unowned item or one at the last level, they
                // come from the current config. For example, owning 1001 with nextId 1002 needing
                // 10 fragments gives _needFrag 10.
                if (_isHas && _nextId > -1)
                {
                    ResSuitCfg nextCfg = ResSuitCfg.Get(resSuitCfg.nextId);
                    _needFrag = nextCfg.fragNum;
                    _levelConsume = nextCfg.gold;
                }
                else
                {
                    _needFrag = resSuitCfg.fragNum;
                    _levelConsume = resSuitCfg.gold;
                }
                _fragId = resSuitCfg.fragId;
                _roleMgr.Fragment.TryGetValue(resSuitCfg.fragId, out _currentFrag);
            }
            else
            {
                RoleResCfg roleResCfg = RoleResCfg.Get(_resId);
                _nextId = roleResCfg.nextId;
                if (_isHas && _nextId > -1)
                {
                    RoleResCfg nextCfg = RoleResCfg.Get(roleResCfg.nextId);
                    _needFrag = nextCfg.fragNum;
                    _levelConsume = nextCfg.gold;
                }
                else
                {
                    _needFrag = roleResCfg.fragNum;
                    _levelConsume = roleResCfg.gold;
                }
                _fragId = roleResCfg.fragId;
                _roleMgr.Fragment.TryGetValue(roleResCfg.fragId, out _currentFrag);
            }

            SetLabelText(txt_level_progress, Utils.GetString(48, _currentFrag, _needFrag));
            // The slider's fill is the owned fragments divided by those needed. For example, 4 of
            // 10 gives 0.4.
            SetSlider(m_level_progress, _currentFrag * 1f / _needFrag);
        }
        float consume = 0;
        int type = 3;
        // A price is shown only for unowned items that are not bought with fragments. The
        // discounted price is rounded up the same way as in OnBuy.
        if (!_isHas && !canLevel)
        {
            consume = shopCfg.discount > 0 ? Mathf.Ceil(shopCfg.buyPrice * shopCfg.discount * 0.01F) : shopCfg.buyPrice;
            SetLabelText(txt_buy_consume, consume);
            if (shopCfg.priceType == 2)
            {
                type = 2;
                SetCommonSprite(m_consume, "common_gem_2");
            }
            else if (shopCfg.priceType == 3)
            {
                type = 3;
                SetCommonSprite(m_consume, "common_gold_2");
            }
        }
    }

    private void SetEffect()
    {
        // The effect loads under _effectroot, which SetRole creates inside the role prefab, so
        // SetEffect must run after that root exists. Order 18 puts it above the tail at 17.
        SetRes("effect/", _effectPath, _effectroot, o =>
        {
            RenderQueueFixerInUIForParticle rq = o.GetComponent<RenderQueueFixerInUIForParticle>();
            rq.order = 18;
            rq.StartSetting();
        });
    }

    private void SetRole()
    {
        // The RoleSkin is kept for Update and the arrow guards, and the setup below runs only when
        // the prefab has one.
        SetRes("role/", _rolePath, m_icon, o =>
        {
            _roleSkin = o.GetComponent<RoleSkin>();
            if (_roleSkin != null)
            {
                _roleSkin.Tail = null;
                _roleSkin.StartDrawTail();

                GameObject tailGo = _roleSkin.GetTrailGameObject();
                // The tail is moved under the panel root at sibling index 3, so it draws behind
                // later siblings. A tail with no texture gets the shop background colour and does
                // not block clicks.
                tailGo.transform.SetParent(transform, false);
                tailGo.transform.SetSiblingIndex(3);
                Trail trail = tailGo.GetComponent<Trail>();
                if (trail.TrailTexture == null)
                {
                    trail.color = GameConst.ShopItemBg;
                    trail.raycastTarget = false;
                }

                RenderQueueFixerInUIForParticle rqt = tailGo.AddComponent<RenderQueueFixerInUIForParticle>();
                rqt.order = 17;
                rqt.isUI = true;
                rqt.StartSetting();

                RenderQueueFixerInUIForParticle[] arr = _roleSkin.GetComponentsInChildren<RenderQueueFixerInUIForParticle>();
                for (int i = 0; i < arr.Length; i++)
                {
                    // Every render-queue fixer inside the skin is raised by 14, so it sorts above
                    // the panel's other particle layers.
                    arr[i].order += 14;
                    arr[i].StartSetting();
                }
                _effectroot = new GameObject("effectroot");
                _effectroot.transform.SetParent(o.transform, false);
                _effectroot.transform.localPosition = Vector3.zero;
                _effectroot.transform.SetSiblingIndex(0);

                _roleSkin.GetTrailGameObject().layer = LayerMask.NameToLayer("UI");
                SetEffect();
                SetStarData();
                // The new sequence waits out what is left of the fade-in, then fades the mask out
                // over 0.3 s. For example, a role that loads 0.1 s into the 0.3 s fade waits 0.2
                // s. Clicks are re-enabled and the path loop restarts.
                Sequence birth = _sequenceBirth;
                _sequenceBirth = DOTween.Sequence();
                _sequenceBirth.AppendInterval(birth.IsActive() ? birth.Duration() - birth.Elapsed() : 0);
                _sequenceBirth.Append(m_mask.GetComponent<Image>().DOFade(0, 0.3f));
                _canClick = true;
                Move();
            }
        });
    }

    private void SetWaterMark()
    {
        SetRes("other/", _waterMarkPath, scp_watermark, delegate (GameObject o)
        {
            RectTransform rect_t = o.GetComponent<RectTransform>();
            scp_watermark.GetComponent<ScrollRect>().content = rect_t;
            // The content is centred by offsetting it by half its size. For example, a 600 by 400
            // rect gets (-300, -200).
            rect_t.anchoredPosition = new Vector3(rect_t.sizeDelta.x, rect_t.sizeDelta.y) * -0.5f;
            HomeSkin homeSkin = o.GetComponent<HomeSkin>();
            if (homeSkin is SpriteHomeSkin)
            {
                var scp_Image = scp_watermark.GetComponent<Image>();
                scp_Image.material = UiDefaultMat;
                scp_Image.GetComponent<Mask>().enabled = true;

                SpriteHomeSkin sp_skin = o.GetComponent<SpriteHomeSkin>();
                // A sprite watermark draws its cells over a 60 by 60 grid.
                for (int i = 0; i < 60; i++)
                {
                    for (int j = 0; j < 60; j++)
                    {
                        sp_skin.ShowCell(new IntVector2(i, j));
                    }
                }
            }
            //遮罩材质
            else if (homeSkin is MaskHomeSkin)
            {
                var scp_Image = scp_watermark.GetComponent<Image>();
                // A mask-type skin needs the Skin_Mask shader, which is cached after first
                // creation, and the Mask component turned off.
                scp_Image.material = _skinMaskMat ?? (_skinMaskMat = new Material(Shader.Find("UI/Skin_Mask")));
                scp_Image.GetComponent<Mask>().enabled = false;

                homeSkin.SetSide(-1);
                RenderQueueFixerInUIForParticle rqp = homeSkin.GetComponent<RenderQueueFixerInUIForParticle>();
                if (rqp)
                {
                    rqp.StartSetting();
                }
            }
            // When a WatermarkPosition config exists for this watermark id, it replaces the
            // centred position.
            if (homeSkin && _waterMarkId > 0)
            {
                WatermarkPosition wp = WatermarkPosition.Get(_waterMarkId);
                if (wp != null)
                {
                    rect_t.anchoredPosition = new Vector3(wp.x, wp.y);
                }
            }
        });
    }

    /// <summary>
    /// 加载资源回调
    /// </summary>
    private delegate void LoadDele(GameObject go);

    /// <summary>
    /// 加载资源动画特效与设置
    /// </summary>
    /// <param name="resRootPath">资源根路径</param>
    /// <param name="resPath">资源路径</param>
    /// <param name="go">父节点</param>
    /// <param name="loadDele">回调函数</param>
    private void SetRes(string resRootPath, string resPath, GameObject go, LoadDele loadDele)
    {
        // Only the first child is destroyed, on the rule that each preview parent holds one loaded
        // prefab. An empty path leaves the parent empty.
        if (go.transform.childCount > 0)
        {
            DestroyImmediate(go.transform.GetChild(0).gameObject);
        }
        if (string.IsNullOrEmpty(resPath))
        {
            return;
        }
        // The load completes through a callback, so the parent may stay empty for some frames. The
        // callback places the prefab, sets the UI layer through the whole tree, and then runs
        // loadDele.
        ResMgr.Ins.CreateFromAB(resRootPath + resPath + ".ab", null, o =>
        {
            GameObject roleGo = o;
            roleGo.SetActive(false);
            roleGo.transform.SetParent(go.transform, false);
            roleGo.SetActive(true);
            roleGo.transform.localScale = Vector3.one;
            roleGo.transform.localPosition = Vector3.zero;
            roleGo.layer = LayerMask.NameToLayer("UI");
            Setting(roleGo.transform);

            RenderQueueFixerInUIForParticle rqp = roleGo.GetComponent<RenderQueueFixerInUIForParticle>();
            if (rqp)
            {
                rqp.StartSetting();
            }

            if (loadDele != null)
            {
                loadDele(roleGo);
            }
        });
    }

    private void Update()
    {
        if (_roleSkin)
        {
            // Each frame the icon's current position is fed to the role's tail, so the trail
            // follows the path tween.
            _roleSkin.AppendTrail(m_icon.transform.localPosition);
        }
    }

    /// <summary>
    /// 设置模型层级
    /// </summary>
    /// <param name="t"></param>
    private static void Setting(Transform t)
    {
        // The recursion sets the UI layer on every descendant. SetRes sets the root's layer
        // itself.
        for (int i = 0, max = t.childCount; i < max; i++)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = LayerMask.NameToLayer("UI");
            Setting(child);
        }
    }

    private void Move()
    {
        m_icon.SetActive(false);
        // Trails are cleared and the icon is hidden while it jumps back to the first point, so no
        // streak is drawn from the end of the path to its start.
        var trails = m_icon.transform.GetComponentsInChildren<TrailRenderer>();
        for (int i = 0, max = trails.Length; i < max; i++)
        {
            trails[i].Clear();
        }
        if (_roleSkin)
        {
            _roleSkin.ClearTail();
        }
        m_icon.transform.localPosition = _paths[0];
        m_icon.SetActive(true);

        // Each pass takes 7 s through the 20 points, and OnComplete calls Move again, so the loop
        // runs until _tweener is killed. SetUpdate(true) makes the loop ignore Time.timeScale.
        _tweener = m_icon.transform.DOLocalPath(_paths, 7, PathType.Linear, PathMode.Full3D).OnComplete(Move);

        _tweener.SetUpdate(true);
        _tweener.SetEase(Ease.Linear);
    }

}
