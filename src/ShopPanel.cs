/*
 * Runs the shop screen, with two pages. The decoration page lists role, effect, watermark and suit
 * items that can be bought, crafted from fragments, used or unloaded. The money page lists diamond
 * packs and the week, month and year cards. Awake binds the widgets by index from GameObjectData,
 * and onInit wires the buttons and loads every ShopCfg row. onShow subscribes the server-message
 * handlers, picks the page and draws it, and onHide removes those handlers. Each tab's rows are
 * filtered by tabType, cached, and fed to a UIScrollPanel. Its cell callbacks read ownership and
 * fragments from RoleMgr and send requests through Client2Gs. Server replies then trigger a
 * redraw.
 */
using UnityEngine;
using gs.shop.msg;
using System.Collections.Generic;
using gs.role.msg;

/// <summary>
/// 特权界面
/// </summary>
public class ShopPanel : View
{
    /// <summary>
    /// Every ShopCfg row, loaded once in onInit. Each tab list is a filtered subset of these rows.
    /// </summary>
    private List<cfg.ShopCfg> _allList; 
    /// <summary>
    /// Rows of the tab on screen. InitItemCallBack and InitMoneyCallBack both index into this list,
    /// so the last ChooseTempList call decides which rows either scroll panel binds.
    /// </summary>
    private List<cfg.ShopCfg> _tempList = new List<cfg.ShopCfg>();
    /// <summary>
    /// Cache of filtered rows keyed by tab type. _tempList points at these same list objects, so
    /// sorting _tempList reorders the cached entry as well.
    /// </summary>
    private readonly Dictionary<int, List<cfg.ShopCfg>> _configs = new Dictionary<int, List<cfg.ShopCfg>>(); 
    private RoleMgr _roleMgr;
    private int _currentSelect;
    private UIScrollPanel _diamondScp; 
    private UIScrollPanel _effectScp; 
    private PageType _pageType;
    private EffectPageType _effectPageType;
    private MoneyPageType _moneyPageType = MoneyPageType.None;
    /// <summary>
    /// Set in onShow when the panel opens directly on the money page. The money page's return
    /// button then closes the panel instead of going back to the decoration page.
    /// </summary>
    private bool isOpenDiamond;
    /// <summary>
    /// Passed as the onShow parameter to choose the opening page. A null parameter means Effect.
    /// </summary>
    public enum PageType
    {
        Effect,Money,
    }
    private enum EffectPageType
    {
        Role,Trail,Effect,Watermark,Suit,None,
    }
    private enum MoneyPageType
    {
        Diamond,Gold,Card,None
    } 
    protected override void onInit()
    {  
        // Both add buttons open the money page on its Diamond tab. They do nothing if the money
        // page is already showing.
        UIEventListener.Get(btn_add_gold).onClick = o =>
        { 
            _currentSelect = 0;
            if (_pageType == PageType.Money)
                return; 
            _pageType = PageType.Money;
            _moneyPageType = MoneyPageType.Diamond;
            ChangePage();
        };
        UIEventListener.Get(btn_add_diamond).onClick = o =>
        {    
            _currentSelect = 0;
            if (_pageType == PageType.Money)
                return;
            _moneyPageType = MoneyPageType.Diamond;
            _pageType = PageType.Money;
            ChangePage();
        };
        UIEventListener.Get(btn_return_epage).onClick = o =>
        {
            // Opened straight into the money page: the radio buttons are reset so the next show
            // starts on Diamond, and the panel closes. Otherwise the panel switches back to the
            // decoration page with Diamond preselected for the next visit.
            if (isOpenDiamond)
            {
                btn_diamond.GetComponent<RadioButton>().isChecked = true;
                btn_card.GetComponent<RadioButton>().isChecked = false;
                Hide();
            }
            else
            {
                _currentSelect = 0;
                btn_diamond.GetComponent<RadioButton>().isChecked = true;
                btn_card.GetComponent<RadioButton>().isChecked = false;
                _pageType = PageType.Effect;
                _moneyPageType = MoneyPageType.None;
                ChangePage();
            }
        };
        // Clear resets the tab radio buttons before hiding, to match the Role tab that onShow
        // selects again for the Effect page.
        UIEventListener.Get(btn_return).onClick = o =>
        {
            Clear();
            Hide();
        };
        // The three card buttons buy card products by their configured shop ids, one at a time,
        // through the same route as any money purchase.
        UIEventListener.Get(btn_week.gameObject).onClick = o =>
        {
            BuyForRmb(cfg.Consts.CARD_WEEK_ID, 1);
        };
        UIEventListener.Get(btn_month.gameObject).onClick = o =>
        {
            BuyForRmb(cfg.Consts.CARD_MONTH_ID, 1);
        };
        UIEventListener.Get(btn_year.gameObject).onClick = o =>
        {
            BuyForRmb(cfg.Consts.CARD_YEAR_ID, 1);
        };
        // Each decoration tab button returns early when its tab is already active. This avoids
        // re-sorting the list and resetting the scroll position.
        UIEventListener.Get(btn_role.gameObject).onClick = o =>
        {
            if (_effectPageType == EffectPageType.Role)
                return;
            _effectPageType = EffectPageType.Role; 
            ChangeEffectPage();
        };
        UIEventListener.Get(btn_effect.gameObject).onClick = o =>
        { 
            _currentSelect = 0;
            if (_effectPageType == EffectPageType.Effect) 
                return ;
            _effectPageType = EffectPageType.Effect;  
            ChangeEffectPage();
        };
        UIEventListener.Get(btn_watermark.gameObject).onClick = o =>
        {
            _currentSelect = 0;
            if (_effectPageType == EffectPageType.Watermark) 
                return ;
            _effectPageType = EffectPageType.Watermark;  
            ChangeEffectPage();
        };
        UIEventListener.Get(btn_suit.gameObject).onClick = o =>
        {
            _currentSelect = 0;
            if (_effectPageType == EffectPageType.Suit)
                return;
            _effectPageType = EffectPageType.Suit;
            ChangeEffectPage();
        };

        // Unlike the tab buttons above, Diamond rebuilds its page on every click, even when it is
        // already selected.
        UIEventListener.Get(btn_diamond.gameObject).onClick = o =>
        {
            _currentSelect = 0;
            _moneyPageType = MoneyPageType.Diamond;
            ChangeMoneyPage();
        }; 
        UIEventListener.Get(btn_card.gameObject).onClick = o =>
        {
            _moneyPageType = MoneyPageType.Card;
            ChangeMoneyPage();
        }; 

        // Sends the claim request only. The reward text and the refresh come later, in
        // SGetCardAwardHandle.
        UIEventListener.Get(btn_get_award).onClick = o => {
            CGetCardAward msg = new CGetCardAward();
            Client2Gs.Ins.Send(msg);
        };

        // Hides the two template cells. The scroll panels are given their own cells to bind
        // through the init callbacks.
        _allList = cfg.ShopCfg.GetAllList();
        _roleMgr = Singleton<RoleMgr>.Ins; 
        m_cell.gameObject.SetActive(false);
        m_cell_1.gameObject.SetActive(false);
        _diamondScp = scp_diamond.GetComponent<UIScrollPanel>();
        _effectScp = scp_effects.GetComponent<UIScrollPanel>();
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // The panel runs at 60 fps while shown, and onHide drops the rate back to 30.
        Application.targetFrameRate = 60;
        // Every += here has a matching -= in onHide. Without that, each new show would add a
        // duplicate handler and each server message would run the refresh several times.
        SBuyItem.handler += SBuyItemHandle;
        SUseShop.handler += SUseShopChangeHandle;
        SFragmentChange.handler += SFragmentChangeHandle;
        SRoleResChange.handler += SRoleShopChangeHandle;
        SRoleSuitChange.handler += SRoleSuitChangeHandle;
        SGetCardAward.handler += SGetCardAwardHandle;
        SCardTimeChange.handler += SCardTimeChangeHandle;
        SCompound.handler += SCompoundHandle;
        SDiamondChange.handler += SDiamondChangeHandle;
        SGoldChange.handler += SGoldChangeHandle;
        // The parameter is cast directly to PageType, so a caller must pass a PageType value or
        // null.
        if (param != null)                     
            _pageType = (PageType)param;
        else
            _pageType = PageType.Effect;
        isOpenDiamond = _pageType == PageType.Money;
        // A fresh show always starts on the Role tab or the Diamond tab, whatever tab was active
        // when the panel was last hidden.
        if (_pageType == PageType.Effect)
            _effectPageType = EffectPageType.Role;
        else if (_pageType == PageType.Money)
            _moneyPageType = MoneyPageType.Diamond;
        ChangePage();
        SetMoney();
        SetCard();
    }

    void SGoldChangeHandle(SGoldChange msg)
    { 
        SetMoney();
    }

    void SDiamondChangeHandle(SDiamondChange msg)
    { 
        SetMoney();
    }

    private void SCompoundHandle(SCompound msg)
    {
        // A successful fragment compound shows the result panel for that shop id. The fragment and
        // resource change messages do the list refresh.
        RoleUpPanel.ShowItem(msg.shopId);
    }

    void SRoleSuitChangeHandle(SRoleSuitChange msg)
    {
        // Ownership or suit changes rebuild the rows without re-sorting and without moving the
        // scroll. The item the player just acted on stays where it was.
        _currentSelect = 0;
        ChangeEffectPageNoResertPos();
    }

    void SRoleShopChangeHandle(SRoleResChange msg)
    {
        _currentSelect = 0;
        ChangeEffectPageNoResertPos();
    }

    void SFragmentChangeHandle(SFragmentChange msg)
    { 
        // Fragment counts only change progress bars, so the selection is left untouched.
        ChangeEffectPageNoResertPos();
    }

    void SUseShopChangeHandle(SUseShop msg)
    {
        _currentSelect = 0;
        ChangeEffectPageNoResertPos();
    }

    protected override void onHide(string childView = null)
    {
        SBuyItem.handler -= SBuyItemHandle;
        SUseShop.handler -= SUseShopChangeHandle;
        SFragmentChange.handler -= SFragmentChangeHandle;
        SRoleResChange.handler -= SRoleShopChangeHandle;
        SRoleSuitChange.handler -= SRoleSuitChangeHandle;
        SGetCardAward.handler -= SGetCardAwardHandle;
        SCardTimeChange.handler -= SCardTimeChangeHandle;
        SCompound.handler -= SCompoundHandle;
        SDiamondChange.handler -= SDiamondChangeHandle;
        SGoldChange.handler -= SGoldChangeHandle;
        _currentSelect = 0;
        Application.targetFrameRate = 30;
    }

    void SBuyItemHandle(SBuyItem s)
    {
        // A direct purchase shows the obtained item, then updates the balances it spent.
        RoleUpPanel.ShowItem(s.shopId);
        SetMoney();
    }

    void SGetCardAwardHandle(SGetCardAward s)
    {
        // String 44 is formatted with the reward amount from the server reply. The card state and
        // balances are then redrawn, since claiming can change both.
        AlertBox.Show(Utils.GetString(44,s.award));
        SetCard();
        SetMoney();
    }


    void SCardTimeChangeHandle(SCardTimeChange s)
    {
        SetCard();
    }

    /// <summary>
    /// Widget references bound in Awake from GameObjectData slots 0 to 29. The slot order must
    /// match the prefab.
    /// </summary>
    GameObject m_effects_page;
    GameObject btn_role;
    GameObject btn_effect;
    GameObject btn_watermark;
    GameObject scp_effects;
    GEfffectItem m_cell;
    GameObject btn_return;

    GameObject m_money_page;
    GameObject btn_diamond;
    GameObject btn_card;
    GameObject scp_diamond;
    GMoneyItem m_cell_1;
    GameObject m_card;
    GameObject btn_return_epage;
    GameObject m_my_money;
    GameObject m_my_diamond;
    GameObject m_my_gold;
    GameObject btn_add_diamond;
    GMoneyItem btn_week;
    GMoneyItem btn_month;
    GMoneyItem btn_year;
    GameObject btn_suit;
    GameObject btn_add_gold;
    GameObject txt_week_all_dia;
    GameObject txt_month_all_dia;
    GameObject txt_year_all_dia;
    GameObject m_cardPastTime;
    GameObject txt_cardPastTime;
    GameObject btn_get_award;
    GameObject txt_already_get;

    void ChangePage()
    {
        // Exactly one of the two pages is active. Only the visible page's list is rebuilt.
        m_effects_page.SetActive(_pageType == PageType.Effect);
        m_money_page.SetActive(_pageType == PageType.Money);
        if (_pageType == PageType.Effect)
            ChangeEffectPage();
        else
            ChangeMoneyPage();
    }

    void SetMoney()
    {
        View.SetLabelText(m_my_gold, _roleMgr.Gold);
        View.SetLabelText(m_my_diamond, _roleMgr.Diamond);
    }

    void SetCard()
    {
        // A card time of zero or below counts as no active card, so the timer and the claim button
        // are hidden.
        if (_roleMgr.CardPastTime <= 0)
        {
            m_cardPastTime.SetActive(false);
            btn_get_award.SetActive(false);
            return;
        }
        m_cardPastTime.SetActive(true);
        // The card's end time is converted with ConvertJavaTimeDay and shown through string 43.
        View.SetLabelText(txt_cardPastTime, Utils.GetString(43, Utils.ConvertJavaTimeDay(_roleMgr.CardPastTime)));
        // Shows either the claim button or the already-claimed label. The CardPastTime > 0 test is
        // always true past the early return.
        btn_get_award.SetActive(_roleMgr.HaveCardAward); 
        txt_already_get.SetActive(_roleMgr.CardPastTime > 0 && !_roleMgr.HaveCardAward);
    } 
 
    /// <summary>
    /// 变更页面不重置当前坐标
    /// </summary>
    private void ChangeEffectPageNoResertPos()
    {
        // Unlike ChangeEffectPage there is no sort here, so rows keep the order the cached list
        // had from its last sort.
        ChangeEffectTempList(); 
        _effectScp.ResetNoPos(_tempList.Count, InitItemCallBack);
    }
    private void ChangeEffectTempList()
    {
        // None matches no case, so _tempList keeps whatever list it held before.
        switch (_effectPageType)
        {
            case EffectPageType.Role:
                ChooseTempList(1);
                break;
            case EffectPageType.Trail:
                ChooseTempList(2);
                break;
            case EffectPageType.Effect:
                ChooseTempList(3);
                break;
            case EffectPageType.Watermark:
                ChooseTempList(4);
                break;
            case EffectPageType.Suit:
                ChooseTempList(5);
                break;
        } 
    }

    private void ChangeEffectPage()
    {
        // Sorting happens after the list is chosen. Because _tempList is the cached list, the new
        // order persists in _configs.
        ChangeEffectTempList();
        _tempList.Sort(SortItem);
        _effectScp.Reset(_tempList.Count, InitItemCallBack);
    }
    /// <summary>
    /// taptype: 1role; 2trail; 3effect; 4watermark; 5suit; 6gold; 7diamond
    /// </summary>
    /// <param name="taptype"></param>
    private void ChooseTempList(int taptype)
    {
        List<cfg.ShopCfg> tmp;
        // The first visit to a tab scans _allList once and caches the result. Later visits reuse
        // the same list object, so rows added to _allList afterwards would not appear.
        if (_configs.TryGetValue(taptype, out tmp))
        {
            _tempList = tmp;
        }
        else
        {
            tmp = new List<cfg.ShopCfg>();
            for (int i = 0; i < _allList.Count; i++)
            {
                if (_allList[i].tabType == taptype)
                {
                    tmp.Add(_allList[i]);
                }
            }
            _configs.Add(taptype, tmp);
            _tempList = tmp;
        }
    }
    /// <summary>
    /// 装饰item初始化加载回调
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="index"></param>
    private void InitItemCallBack(GameObject cell, int index)
    {
        // Called by the scroll panel for each visible row, including recycled cells. Every handler
        // below is assigned with = rather than +=, so a reused cell drops the previous row's
        // actions.
        GEfffectItem ge = cell.GetComponent<GEfffectItem>();
        cfg.ShopCfg item = _tempList[index];
        int itemId = item.itemId; 
        //检测是否有更高级
        int resid = ChooseResId(itemId); 
        //等级
        int level = ChooseResLevel(resid); 
        View.SetLabelText(ge.txt_name, item.name); 

        SetItemSprite(ge.m_icon, resid); 
        //设置等级升级情况
        bool canlevel = CanLevel(itemId); 
        //是否已拥有
        bool isHas = IsHas(itemId);
        //是否使用中
        bool isUse = IsUsing(itemId);
        //仓库等级
        int storeLevel = Singleton<BoxMgr>.Ins.BoxStoreLevel; 
        int needFragNum = 0;
        int haveNum = 0;
        int nextId = 0;
        int gold = 0;
        int fragIDneed = 0;
        int maxlevel = -1;
        // The four action buttons cover the four combinations of owned and upgradable, so exactly
        // one shows. Not owned and not upgradable: buy. Not owned and upgradable: craft from
        // fragments. Owned and in use: unload. Owned and not in use: use.
        ge.btn_buy_no_level.SetActive(!isHas && !canlevel);
        ge.btn_buy_level.SetActive(!isHas && canlevel);
        ge.btn_delete_no_level.SetActive(isHas && isUse);
        ge.btn_use_no_level.SetActive(isHas && !isUse);
        // The price block is shown only for items bought with currency that the warehouse level
        // already unlocks.
        ge.m_consume.SetActive(!canlevel && !isHas  && storeLevel >= item.storeLevel );
        ge.m_used.SetActive(isUse);
        ge.m_debris.SetActive(canlevel);
        ge.m_box_unLock.SetActive(storeLevel < item.storeLevel);
        // The unlock hint text is set only for fragment items with a warehouse requirement, though
        // the lock overlay above shows for any locked item.
        if (canlevel && item.storeLevel > 0 )
        {
            View.SetLabelText(ge.txt_box_unlock, Utils.GetString(106, GameConst.FigureChinese(item.storeLevel)));
        }
        if (canlevel)
        {
            if (_effectPageType == EffectPageType.Suit)
            {
                //套装升级 
                cfg.ResSuitCfg config = cfg.ResSuitCfg.Get(resid);
                nextId = config.nextId; 

                // When the player owns a tier and a next tier exists (nextId above -1), the cost
                // shown is the next tier's. Otherwise it is the current config's cost: the first
                // craft for unowned items, or the top tier for owned ones.
                if (isHas && nextId > -1) //套装消耗升级套装的消耗
                {
                    cfg.ResSuitCfg nextconfig = cfg.ResSuitCfg.Get(config.nextId);
                    needFragNum = nextconfig.fragNum;
                    gold = nextconfig.gold;
                }
                else//升级需要消耗碎片 
                {
                    needFragNum =config.fragNum; 
                    gold = config.gold;
                }
                //碎片id
                fragIDneed = config.fragId; 
                //当前上限
                maxlevel =  config.maxLevel;
                //拥有碎片
                _roleMgr.Fragment.TryGetValue(config.fragId,out haveNum);
            }
            else
            { 
                cfg.RoleResCfg config = cfg.RoleResCfg.Get(resid);
                //碎片id
                fragIDneed = config.fragId; 
                nextId = config.nextId;
                //拥有碎片
                _roleMgr.Fragment.TryGetValue(config.fragId, out haveNum);
                //当前上限
                maxlevel = config.maxLevel;
                // The same cost rule as for suits, read from RoleResCfg for role, effect and
                // watermark items.
                if (isHas && nextId > -1) //套装消耗升级套装的消耗
                { 
                    cfg.RoleResCfg nextconfig = cfg.RoleResCfg.Get(config.nextId);
                    needFragNum = nextconfig.fragNum;
                    gold = nextconfig.gold;
                } else//升级需要消耗碎片 
                {
                    needFragNum = config.fragNum;
                    gold = config.gold;
                }
            }
            //刷新碎片icon
            cfg.FragmentCfg fragment = cfg.FragmentCfg.Get(fragIDneed);
            if (fragment != null)
            { 
                View.SetFragSprite(ge.m_frag_sprite, fragment.icon);
            }
            //进度条
            View.SetSlider(ge.m_level_progress, haveNum == 0 ? haveNum : haveNum * 1f / needFragNum);
            View.SetLabelText(ge.txt_level_progress, Utils.GetString(48, haveNum, needFragNum));
            ge.m_star_root.SetActive(maxlevel > 0);
            // Filled stars show the current level and background stars show the tier cap. Example:
            // level 2 with maxLevel 5 lights 2 of 5 slots. m_level_starbg is indexed with
            // m_level_star's length.
            for (int j = 0; j < ge.m_level_star.Length; j++)
            { 
                ge.m_level_star[j].SetActive(j < level);
                ge.m_level_starbg[j].SetActive(j < maxlevel);  
            }
        }
        ge.m_level_starObj.SetActive(canlevel);
        // maxlevel is still -1 when the item cannot level or its config has no cap. Then the
        // fragment-cost block shows only for unowned items. With a cap, it hides once the level
        // reaches the cap.
        if (maxlevel == -1)
        {
            ge.m_level_exp.SetActive(canlevel && storeLevel >= item.storeLevel&& needFragNum != -1 && !isHas);
        }
        else
        {
            ge.m_level_exp.SetActive(canlevel && storeLevel >= item.storeLevel && needFragNum != -1 && level != maxlevel);
        }
        float discountNum = 0;
        //是否已有
        if (!isHas)
        { 
            //是否可升级
            if (!canlevel)
            {
                if (item.discount > 0)
                {
                    ge.m_zekou.SetActive(true); 

                    // The discount is a percentage of buyPrice, rounded up. Example: price 99 at
                    // discount 85 gives ceil(84.15) = 85. A discount of 0 or below means the full
                    // price.
                    discountNum = Mathf.Ceil(item.buyPrice * item.discount * 0.01f);
                    View.SetLabelText(ge.txt_consume, discountNum);
                }
                else
                {
                    ge.m_zekou.SetActive(false); 

                    discountNum = item.buyPrice;
                    View.SetLabelText(ge.txt_consume, discountNum);
                }
                // Price type 2 shows the gem icon and 3 the gold icon. Any other type leaves the
                // icon the cell last had.
                if (item.priceType == 2)
                {
                    View.SetCommonSprite(ge.m_consume_icon, "common_gem_2");
                }
                else if (item.priceType == 3)
                {
                    View.SetCommonSprite(ge.m_consume_icon, "common_gold_2");
                }
            } 
        }else
        {
            ge.m_zekou.SetActive(false); 
        }
        ge.m_select.SetActive(item.storeLevel <=storeLevel);
        ClickListener.Get(cell).onClick = (o) =>
        {  
            // Compares against the warehouse level read when this cell was bound. Locked items
            // show alert 161 instead of the detail panel.
            if (item.storeLevel <= storeLevel)
            {
                ViewMgr.Ins.ShowView<ShopItemInfoPanel>(item);
            }
            else
            {
                AlertBox.Show(161);
            }

        };

        ClickListener.Get(ge.btn_buy_level).onClick = (o) =>
        {
            int needId;
            int needNum;
            // Tab type 5 is a suit, so its fragment need comes from ResSuitCfg, keyed by the
            // item's base id. Other tabs use RoleResCfg.
            if (item.tabType == 5)
            {
                cfg.ResSuitCfg config = cfg.ResSuitCfg.Get(item.itemId);
                needId = config.fragId;
                needNum = config.fragNum;
            }
            else
            {
                cfg.RoleResCfg config = cfg.RoleResCfg.Get(item.itemId);
                needId = config.fragId;
                needNum = config.fragNum;
            }
            int myfrag;
            Singleton<RoleMgr>.Ins.Fragment.TryGetValue(needId, out myfrag);
            // Fragments are checked on the client before sending CCompound. Too few fragments
            // shows alert 120 and sends nothing.
            if (myfrag < needNum)
            {
                AlertBox.Show(120);
                return;
            }
            CCompound msg = new CCompound();
            msg.shopId = item.id;
            Client2Gs.Ins.Send(msg);
        };
        ClickListener.Get(ge.btn_buy_no_level).onClick = (o) =>
        {
            if (item.priceType == 3)
            {
                // Rechecks the balance against the same rounded discounted price the cell shows.
                // Gold shortfall is alert 18, diamond shortfall alert 19. Other price types skip
                // the balance check.
                if ((item.discount <= 0 && _roleMgr.Gold < item.buyPrice) 
                    || (item.discount > 0 && _roleMgr.Gold < Mathf.Ceil(item.buyPrice * item.discount * 0.01f)))
                {
                    AlertBox.Show(18);
                    return;
                }
            }else if (item.priceType == 2)
            {
                if ((item.discount <= 0 && _roleMgr.Diamond < item.buyPrice) 
                    || (item.discount > 0 && _roleMgr.Diamond < Mathf.Ceil(item.buyPrice * item.discount * 0.01f)))
                {
                    AlertBox.Show(19);
                    return;
                }
            }
            string msg = Utils.GetString(17);
            // The purchase is sent only if the player confirms the string 17 prompt.
            MessageBoxPanel.Show(msg, () =>
            {
                CBuyItem msg1 = new CBuyItem();
                msg1.shopId = item.id;
                Client2Gs.Ins.Send(msg1);
            });
        };
        ClickListener.Get(ge.btn_use_no_level).onClick = (o) =>
        {
            UseDecoration(item.id);
        };
        ClickListener.Get(ge.btn_delete_no_level).onClick = (o) =>
        {
            CUnloadShop msg = new CUnloadShop();
            msg.shopId = item.id;
            Client2Gs.Ins.Send(msg);
        };
    }

    bool IsHas(int markid)
    {
        if (_effectPageType == EffectPageType.Suit)
        {
            // Suits are tracked in RoleSuit and all other decorations in RoleRes. Both are keyed
            // by the base item id, which is also what ChooseResId looks up.
            return _roleMgr.RoleSuit.ContainsKey(markid);
        }
        else
        {
            return _roleMgr.RoleRes.ContainsKey(markid);
        }
    }

    bool IsUsing(int id)
    {
        // Searches the values of UseResSuitDic, so an item counts as in use if any slot holds its
        // id.
        return _roleMgr.UseResSuitDic.ContainsValue(id);
    }

    void SetItemSprite(GameObject go, int id)
    {
        // Role, Effect and Watermark icons come from RoleResCfg and Suit icons from ResSuitCfg. A
        // missing config or empty icon leaves the sprite unchanged.
        if (_effectPageType == EffectPageType.Role || _effectPageType == EffectPageType.Effect || _effectPageType == EffectPageType.Watermark)
        {
            cfg.RoleResCfg config = cfg.RoleResCfg.Get(id);
            if (config == null || string.IsNullOrEmpty(config.icon))
                return;
            View.SetProductSprite(go, config.icon);
        }
        if (_effectPageType == EffectPageType.Suit)
        {
            cfg.ResSuitCfg config = cfg.ResSuitCfg.Get(id);
            if (config == null || string.IsNullOrEmpty(config.icon))
                return;
            View.SetProductSprite(go, config.icon); 
        }
    }
    /// <summary>
    /// 检测是否可升级
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    bool CanLevel(int id)
    {
        if (_effectPageType == EffectPageType.Suit)
        { 
            cfg.ResSuitCfg roleConfig = cfg.ResSuitCfg.Get(id);
            // An item can level when its config names a fragment id above 0. This decides whether
            // a cell uses the craft-and-star layout or the plain buy layout.
            return roleConfig.fragId > 0;
        }
        else
        { 
            cfg.RoleResCfg roleConfig = cfg.RoleResCfg.Get(id);
            return roleConfig.fragId > 0;
        }
    }
    /// <summary>
    /// 根据高级别id 返回得到已拥有的最高级
    /// </summary>
    /// <param name="markId"></param>
    /// <returns></returns>
    int ChooseResId(int markId)
    {
        // RoleRes and RoleSuit map a base id to the tier the player holds. Example: owning tier
        // 1002 of base 1001 makes this return 1002. Unowned ids return themselves.
        if (_effectPageType == EffectPageType.Suit)
        {
            if (_roleMgr.RoleSuit.ContainsKey(markId))
                return _roleMgr.RoleSuit[markId];
        }
        else
        {
            if (_roleMgr.RoleRes.ContainsKey(markId))
                return _roleMgr.RoleRes[markId];
        } 
        return markId;
    }
    /// <summary>
    /// 获取等级
    /// </summary>
    /// <param name="resid"></param>
    /// <returns></returns>
    int ChooseResLevel(int resid)
    {
        // Reads the level from the tier config returned by ChooseResId, so an unowned item shows
        // its first tier's level.
        if (_effectPageType == EffectPageType.Suit)
        {
            cfg.ResSuitCfg roleConfig = cfg.ResSuitCfg.Get(resid);
            return roleConfig.level;
        }
        else
        {
            cfg.RoleResCfg roleConfig = cfg.RoleResCfg.Get(resid);
            return roleConfig.level;
        }
    }
    void UseDecoration(int id)
    {
        // The server answers with SUseShop, which clears the selection and redraws the list.
        CUseShop msg = new CUseShop()
        {
            shopId = id
        };
        Client2Gs.Ins.Send(msg);
    }

    #region money
    /// <summary>
    /// 购买道具回调
    /// </summary>
    /// <param name="index"></param>
    private void InitMoneyCallBack(GameObject cell, int index)
    {
        GMoneyItem money = cell.GetComponent<GMoneyItem>();
        // moneyItem is captured for the click handler, while the label values are read from
        // _tempList at bind time.
        cfg.ShopCfg moneyItem = _tempList[index];
 
        View.SetLabelText(money.txt_name, _tempList[index].name); 
        View.SetLabelText(money.txt_rmb, _tempList[index].buyPrice); 
        View.SetProductSprite(money.m_icon, _tempList[index].icon, false); 

        ClickListener.Get(cell).onClick = (o) =>
        { 
            // Price type 1 has no balance check here. Price type 2 is paid in diamonds, so the
            // balance is checked before the confirm prompt.
            if (moneyItem.priceType == 1)
            {

            }
            else if (moneyItem.priceType == 2)
            {
                if (_roleMgr.Diamond < moneyItem.buyPrice)
                {
                    AlertBox.Show(19);
                    return;
                } 
            }
            string msg = Utils.GetString(17);
            MessageBoxPanel.Show(msg, () =>
            {
                // After the player confirms, the purchase goes through BuyForRmb, which picks the
                // SDK payment or a direct server order.
                BuyForRmb(moneyItem.id, 1);
            });
        };
    }

    void ChangeMoneyPage()
    {
        if (_moneyPageType == MoneyPageType.Diamond)
        {
            // The Diamond tab uses tab type 7 rows and rebuilds the scroll list from the top.
            ChooseTempList(7);
            _diamondScp.Reset(_tempList.Count, InitMoneyCallBack);
        }else if (_moneyPageType == MoneyPageType.Gold)
        { 
            ChooseTempList(6);  
        }else if (_moneyPageType == MoneyPageType.Card)
        {

        }
        // The scroll list shows only on the Diamond tab and the card block only on the Card tab.
        // Any other tab shows neither.
        scp_diamond.SetActive(_moneyPageType == MoneyPageType.Diamond);
        m_card.SetActive(_moneyPageType == MoneyPageType.Card);
    }
    #endregion 
     
 
    /// <summary>
    /// 重置页签选中状态
    /// </summary>
    private void Clear()
    {
        // Restores the Role and Diamond tabs as checked, matching the tabs onShow selects on the
        // next show.
        btn_role.GetComponent<RadioButton>().isChecked = true;
        btn_effect.GetComponent<RadioButton>().isChecked = false;
        btn_watermark.GetComponent<RadioButton>().isChecked = false;
        btn_suit.GetComponent<RadioButton>().isChecked = false;
        
        btn_diamond.GetComponent<RadioButton>().isChecked = true;
        btn_card.GetComponent<RadioButton>().isChecked = false;
    }

    public int SortItem(cfg.ShopCfg c1, cfg.ShopCfg c2)
    {
         
        // 0 means the player owns the item in either RoleRes or RoleSuit, so owned rows sort
        // before unowned ones.
        int c1hasone = _roleMgr.RoleRes.ContainsKey(c1.itemId) || _roleMgr.RoleSuit.ContainsKey(c1.itemId) ? 0 : 1;
        int c2hasone = _roleMgr.RoleRes.ContainsKey(c2.itemId) || _roleMgr.RoleSuit.ContainsKey(c2.itemId) ? 0 : 1; 
        //仓库锁定
        int c1storeLocked = c1.storeLevel > Singleton<BoxMgr>.Ins.BoxStoreLevel?1:0;
        int c2storeLocked = c2.storeLevel > Singleton<BoxMgr>.Ins.BoxStoreLevel?1:0;
        if (c1hasone == (c2hasone))
        {
            if (c1storeLocked == c2storeLocked)
            {
                if (c1.sortOrderInTab == c2.sortOrderInTab)
                {
                    if (c1.itemId == c2.itemId)
                        return 0;
                    // Remaining ties sort by ascending sortOrderInTab, then by descending itemId.
                    // Example: two owned, unlocked rows with order 3 and ids 1001 and 1005 put
                    // 1005 first.
                    return c1.itemId < c2.itemId ? 1 : -1;
                }
                return c1.sortOrderInTab < c2.sortOrderInTab ? -1 : 1;
            }
            return c1storeLocked < c2storeLocked ? -1 : 1;
        }
        return c1hasone < c2hasone ? -1 : 1;
    }
    private void BuyForRmb(int goodId, int num)
    {
        cfg.ShopCfg shopConfig = cfg.ShopCfg.Get(goodId);
        // An unknown shop id does nothing.
        if (shopConfig == null) return;

        //支持sdk登录时走充值方式
        if (GameConst.IsSdkLogin)
        {
            // With SDK login, real-money purchases need IS_SHOP_RMB_BUY. Without it, alert 185
            // shows and nothing is sent.
            if (!cfg.Consts.IS_SHOP_RMB_BUY)
            {
                AlertBox.Show(185);
                return;
            }
            //生成订单
            string orderId = _roleMgr.ServerId + "_" + goodId + "_" + GameConst.CurrentTime;
            Singleton<SdkMgr>.Ins.Pay(_roleMgr.ServerId,
                                         "Server" + _roleMgr.ServerId,
                                         _roleMgr.RoleName,
                                         _roleMgr.RoleId.ToString(),
                                         shopConfig.id.ToString(),
                                         shopConfig.name,
                                         orderId,
                                         1,
                                         shopConfig.buyPrice,
                                         orderId);
        }
        else//直接走后台下单                
        {
            // Without SDK login the purchase is a plain CBuyItem to the game server.
            // SBuyItemHandle handles the reply.
            CBuyItem msg = new CBuyItem();
            msg.shopId = goodId;
            Client2Gs.Ins.Send(msg);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Each slot index is fixed. Reordering the prefab's GameObjectData list would bind every
        // later field to the wrong widget.
        GameObjectData data = gameObject.GetComponent<GameObjectData>();
        m_effects_page = data.GameObjects[0].gameObject;
        btn_role = data.GameObjects[1].gameObject;
        btn_effect = data.GameObjects[2].gameObject;
        btn_watermark = data.GameObjects[3].gameObject;
        scp_effects = data.GameObjects[4].gameObject;
        // The cell templates and card buttons get their item components added if the prefab lacks
        // them, so the GEfffectItem and GMoneyItem fields are never empty.
        m_cell = View.AddComponentIfNotExist<GEfffectItem>(data.GameObjects[5].gameObject);
        btn_return = data.GameObjects[6].gameObject;
        m_money_page = data.GameObjects[7].gameObject;
        btn_diamond = data.GameObjects[8].gameObject;
        btn_card = data.GameObjects[9].gameObject;
        scp_diamond = data.GameObjects[10].gameObject;
        m_cell_1 = View.AddComponentIfNotExist<GMoneyItem>(data.GameObjects[11].gameObject);
        m_card = data.GameObjects[12].gameObject;
        btn_return_epage = data.GameObjects[13].gameObject;
        m_my_money = data.GameObjects[14].gameObject;
        m_my_diamond = data.GameObjects[15].gameObject;
        m_my_gold = data.GameObjects[16].gameObject;
        btn_add_diamond = data.GameObjects[17].gameObject;
        btn_week = View.AddComponentIfNotExist<GMoneyItem>(data.GameObjects[18].gameObject);
        btn_month = View.AddComponentIfNotExist<GMoneyItem>(data.GameObjects[19].gameObject);
        btn_year = View.AddComponentIfNotExist<GMoneyItem>(data.GameObjects[20].gameObject);
        btn_suit = data.GameObjects[21].gameObject;
        btn_add_gold = data.GameObjects[22].gameObject;
        txt_week_all_dia = data.GameObjects[23].gameObject;
        txt_month_all_dia = data.GameObjects[24].gameObject;
        txt_year_all_dia = data.GameObjects[25].gameObject;
        m_cardPastTime = data.GameObjects[26].gameObject;
        txt_cardPastTime = data.GameObjects[27].gameObject;
        btn_get_award = data.GameObjects[28].gameObject;
        txt_already_get = data.GameObjects[29].gameObject;
        // Registers the panel with ViewMgr once the widgets are bound.
        ViewMgr.Ins.addView(this);


    }
}
