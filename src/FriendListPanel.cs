/*
 * A Unity friends panel with four tabs (cares, fans, blacklist, enemies) plus a search view over
 * cares, each backed by a recycling UIScrollPanel whose cells are filled on demand from lists held
 * by the FriendsMgr singleton. Awake pulls every child reference from a GameObjectData array by
 * fixed index, and onInit wires those children to toggles, buttons and server message handlers.
 * Incoming friend messages and FriendsEvent resets re-read FriendsMgr and reset or refresh the
 * matching panel and its count label. Two pieces of view state shape every care-list rebuild: the
 * mutual-care filter flag chooses between careList and eachoterhcareList, and searchCareList holds
 * the last search results.
 */
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using gs.friends.msg;
using gs.stat.msg;

public class FriendListPanel : View
{
    /// <summary>
    /// Recycling list views; each Reset/ResetNoPos call takes a row count plus a fill callback that
    /// is invoked with a cell and a row index.
    /// </summary>
    UIScrollPanel careListPanel;
    UIScrollPanel fansListPanel;
    UIScrollPanel blacklistPanel;
    UIScrollPanel searchResultPanel;
    UIScrollPanel enemyListPanel;

    /// <summary>
    /// True while the mutual-care toggle is on; every care-list rebuild reads it to choose
    /// eachoterhcareList with SetEachotherCareItem, or careList with SetCareItem.
    /// </summary>
    bool m_bShowEachotherCare;
    /// <summary>
    /// Role id whose options menu ShowCareItem leaves open; -1 matches no role, and the btn_more
    /// handler puts it back to -1, so any later refresh closes every menu.
    /// </summary>
    long m_careSelectRoleid = -1;
    /// <summary>
    /// Results of the last care search; SetSearchCareItem indexes into it, so it must not shrink
    /// without searchResultPanel being reset to the new count.
    /// </summary>
    List<CareRoleInfo> searchCareList = new List<CareRoleInfo>();

    /// <summary>
    /// 子对象 
    /// 每一个变量代表意思都不同，命名上会有对应.
    /// </summary>
    GameObject btn_back;

    GameObject m_cares;
    GameObject scp_cares;

    GameObject m_fans;
    GameObject scp_fans;

    GameObject m_blacklist;
    GameObject scp_blacklist;

    GameObject btn_find;
    GameObject btn_care;
    GameObject btn_fans;
    GameObject btn_blacklist;
    GameObject txt_care_count;

    GameObject m_image_new_care;
    GameObject txt_new_care_count;
    GameObject txt_fans_count;

    GameObject m_image_new_fans;
    GameObject txt_new_fans_count;
    GameObject txt_blacklist_count;
    GameObject btn_sort_care;
    GameObject btn_sort_fans;
    GameObject m_dropdown_sort_care;
    GameObject m_dropdown_sort_fans;

    /// <summary>
    /// Cell templates for the scroll panels; InitList hides them so only the cells the panels
    /// create are seen.
    /// </summary>
    GCareItem m_cell;
    GameObject ckb_eachother_care;

    GameObject btn_cancel_search;
    GameObject scp_search;
    GameObject inp_search;
    GameObject m_image_to_search;

    GameObject txt_sort_care_type;
    GameObject m_sort_care_arrow;

    GameObject btn_caresort_online;
    GameObject txt_caresort_online;

    GameObject btn_caresort_caretime;
    GameObject txt_caresort_caretime;

    GameObject btn_caresort_chattime;
    GameObject txt_caresort_chattime;

    GameObject txt_sort_fans_type;
    GameObject m_sort_fans_arrow;

    GameObject btn_fanssort_fanstime;
    GameObject txt_fanssort_fantime;

    GameObject btn_fanssort_fanscount;
    GameObject txt_fanssort_fanscount;

    GameObject btn_enemy;
    GameObject txt_enemy_count;
    GameObject m_enemy;
    GameObject scp_enemy;

    GameObject m_relation_tab;

    GCareItem m_cell_0;
    GFansItem m_cell_1;
    GBlacklistItem m_cell_2;
    GEnemylistItem m_cell_3;

    /// <summary>
    /// Every field used here is assigned in Awake, so this must run after Awake. Each subscription
    /// added at the end has a matching removal in onDestroy.
    /// </summary>
    protected override void onInit()
    {
        careListPanel = scp_cares.GetComponent<UIScrollPanel>();
        // Refreshing every visible care cell while dragging re-runs ShowCareItem, which closes any
        // open options menu because m_careSelectRoleid is -1 at that point.
        UIEventListener.Get(scp_cares).onDrag = delegate(GameObject o)
        {
            UpdateAllCares();
        };
        fansListPanel = scp_fans.GetComponent<UIScrollPanel>();
        blacklistPanel = scp_blacklist.GetComponent<UIScrollPanel>();
        searchResultPanel = scp_search.GetComponent<UIScrollPanel>();
        enemyListPanel = scp_enemy.GetComponent<UIScrollPanel>();

        // Both sort drop-downs start closed; the tab handlers and OnBack close them again whenever
        // the view changes.
        m_dropdown_sort_care.SetActive(false);
        m_dropdown_sort_fans.SetActive(false);

        {
            var tog = btn_care.GetComponent<Toggle>();
            tog.onValueChanged.AddListener(OnChangeCare);
            tog = btn_fans.GetComponent<Toggle>();
            tog.onValueChanged.AddListener(OnChangeFans);
            tog = btn_blacklist.GetComponent<Toggle>();
            tog.onValueChanged.AddListener(OnChangeBlacklist);
            tog = btn_enemy.GetComponent<Toggle>();
            tog.onValueChanged.AddListener(OnChangeEnemy);
        }

        ClickListener.Get(btn_back).onClick = OnBack;

        {
            var tog = ckb_eachother_care.GetComponent<Toggle>();
            tog.onValueChanged.AddListener(OnOnlyShowEachotherCare);
        }

        // 关注栏 --> 排序 二级面板
        ClickListener.Get(btn_sort_care).onClick = OnToSortCares;
        ClickListener.Get(btn_caresort_online).onClick = OnSortCaresByOnline;
        ClickListener.Get(btn_caresort_caretime).onClick = OnSortCaresByCareTime;
        ClickListener.Get(btn_caresort_chattime).onClick = OnSortCaresByChatTime;

        // 粉丝栏 --> 排序 二级面板
        ClickListener.Get(btn_sort_fans).onClick = OnToSortFans;
        ClickListener.Get(btn_fanssort_fanstime).onClick = OnSortFansByCareTime;
        ClickListener.Get(btn_fanssort_fanscount).onClick = OnSortFansByFansCount;

        btn_cancel_search.SetActive(false);
        {
            var inp = inp_search.GetComponent<InputField>();
            inp.onEndEdit.AddListener(OnSearchCares);
        }

        ClickListener.Get(btn_cancel_search).onClick = OnCancelSearchCare;

        ClickListener.Get(btn_find).onClick = OnOpenSearchPanel;
        m_image_new_care.SetActive(false);

        // Builds all four lists before the server handlers below are attached, so the handlers
        // only ever update panels that are already built.
        InitList();

        gs.friends.msg.SChangeRename.handler += OnSChangeRenamehandler;
        gs.friends.msg.SCareCancel.handler += OnSCareCancelhandler;
        gs.friends.msg.SCare.handler += OnSCarehandler;
        gs.friends.msg.SFansAdd.handler += OnSFansAddhandler;
        gs.friends.msg.SFansCut.handler += OnSFansCuthandler;
        gs.friends.msg.SBlack.handler += OnSBlackhandler;
        gs.friends.msg.SBlackDelete.handler += OnSBlackDeletehandler;
        gs.friends.msg.SOnlineStatus.handler += OnSOnlineStatushandler;

        // InitList is reused as the full-reset handler, so a friend-list reset also returns the
        // panel to the cares tab and closes search.
        FriendsEvent.resetFriendList += InitList;
        FriendsEvent.resetEnemyList += ReSetEnemyList;
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // Runs before the cares tab is forced on, so the fans toggle still has its previous state
        // when the badge is worked out.
        ShowNewFansCount();

        // 关注栏励棒色
        {
            // Setting isOn and then notifying the group makes the cares tab the active toggle of
            // the group whatever tab was open at hide time.
            var tg = m_relation_tab.GetComponent<ToggleGroup>();
            var tog = btn_care.GetComponent<Toggle>();
            tog.isOn = true;
            tg.NotifyToggleOn(tog);
        }

        // Returns at once if the care list is already ordered by online status, so the list is
        // only rebuilt when another order was active.
        OnSortCaresByOnline(null);
        Singleton<FriendsMgr>.Ins.RequestEnemyList();
    }

    /// <summary>
    /// 让UI布局被打乱的次序有序.
    /// </summary>
    /// <param name="childView">Child view.</param>
    protected override void onHide(string childView = null)
    {
        // Re-fills the care cells in place with ClearCareItem as the extra callback, which hides
        // each cell's options menu, so the next show starts with no menu open.
        if (m_bShowEachotherCare)
        {
            careListPanel.ResetNoPos(Singleton<FriendsMgr>.Ins.eachoterhcareList.Count, 
                SetEachotherCareItem, ClearCareItem);
        }
        else
        {
            careListPanel.ResetNoPos(Singleton<FriendsMgr>.Ins.careList.Count, 
                SetCareItem, ClearCareItem);
        }
    }

    protected override void onDestroy()
    {
        base.onDestroy();

        gs.friends.msg.SChangeRename.handler -= OnSChangeRenamehandler;
        gs.friends.msg.SCareCancel.handler -= OnSCareCancelhandler;
        gs.friends.msg.SCare.handler -= OnSCarehandler;
        gs.friends.msg.SFansAdd.handler -= OnSFansAddhandler;
        gs.friends.msg.SFansCut.handler -= OnSFansCuthandler;
        gs.friends.msg.SBlack.handler -= OnSBlackhandler;
        gs.friends.msg.SBlackDelete.handler -= OnSBlackDeletehandler;
        gs.friends.msg.SOnlineStatus.handler -= OnSOnlineStatushandler;

        FriendsEvent.resetFriendList -= InitList;
        FriendsEvent.resetEnemyList -= ReSetEnemyList;
    }

    /// <summary>
    /// Full rebuild of every tab from FriendsMgr: shows only the cares tab, hides templates and
    /// search, resets each panel to its list length and rewrites all four count labels.
    /// </summary>
    void InitList()
    {
        m_cares.SetActive(true);
        m_fans.SetActive(false);
        m_blacklist.SetActive(false);
        m_enemy.SetActive(false);

        m_cell.gameObject.SetActive(false);
        m_cell_0.gameObject.SetActive(false);
        m_cell_1.gameObject.SetActive(false);
        m_cell_2.gameObject.SetActive(false);
        m_cell_3.gameObject.SetActive(false);

        if (m_bShowEachotherCare)
        {
            careListPanel.Reset(Singleton<FriendsMgr>.Ins.eachoterhcareList.Count, SetEachotherCareItem);
        }
        else
        {
            careListPanel.Reset(Singleton<FriendsMgr>.Ins.careList.Count, SetCareItem);
        }
        fansListPanel.Reset(Singleton<FriendsMgr>.Ins.fansList.Count, SetFanItem);
        blacklistPanel.Reset(Singleton<FriendsMgr>.Ins.blackList.Count, SetBlacklistItem);
        enemyListPanel.Reset(Singleton<FriendsMgr>.Ins.enemyList.Count, SetEnemyItem); 

        scp_search.SetActive(false);

        // The care count always shows careList's length, even while the mutual-care filter shows
        // the shorter eachoterhcareList.
        View.SetLabelText(txt_care_count, Utils.GetString(87, Singleton<FriendsMgr>.Ins.careList.Count));
        View.SetLabelText(txt_fans_count, Utils.GetString(88, Singleton<FriendsMgr>.Ins.fansList.Count));
        View.SetLabelText(txt_blacklist_count, Utils.GetString(89, Singleton<FriendsMgr>.Ins.blackList.Count));
        View.SetLabelText(txt_enemy_count, Utils.GetString(118, Singleton<FriendsMgr>.Ins.enemyList.Count));

        ShowNewFansCount();
        OnSortCaresByOnline(null);
    }

    /// <summary>
    /// Fill callback for the full care list; the mutual marker shows when this cared role is also
    /// in the fans list.
    /// </summary>
    void SetCareItem(GameObject cell, int index)
    {
        GCareItem item = cell.GetComponent<GCareItem>();
        CareRoleInfo info = Singleton<FriendsMgr>.Ins.careList[index];
        ShowCareItem(item, info, Singleton<FriendsMgr>.Ins.IsCareInFansList(info.roleInfo.roleId));
    }

    /// <summary>
    /// Extra callback for ResetNoPos that only hides the cell's options menu.
    /// </summary>
    void ClearCareItem(GameObject cell)
    {
        GCareItem item = cell.GetComponent<GCareItem>();
        item.m_options.SetActive(false);
    }

    /// <summary>
    /// 显示对应条目信息.
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="info">Info.</param>
    /// <param name="isEachotherCare">If set to <c>true</c> is eachother care.</param>
    void ShowCareItem(GCareItem item, CareRoleInfo info, bool isEachotherCare)
    {
        item.m_options.SetActive(false);
        View.SetHeadSprite(item.m_image_head, info.roleInfo);
        View.SetHeadFrameSprite(item.m_head_frame, info.roleInfo.head_frame);
        // A sex value of 1 shows the male icon; any other value shows the female icon.
        if (info.roleInfo.sex == 1)
        {
            item.m_image_male.SetActive(true);
            item.m_image_female.SetActive(false);
        }
        else
        {
            item.m_image_male.SetActive(false);
            item.m_image_female.SetActive(true);
        }
        FriendsMgr.SetName(item.txt_role_name, info.roleInfo);
        // Chooses between two string ids by online status: 50 when online, 51 otherwise.
        int key = 51;
        if (info.onlineStatus)
        {
            key = 50;
        }
        View.SetLabelText(item.txt_online_status, Utils.GetString(key));

        // Menus start closed unless this role is the selected one; since m_careSelectRoleid is
        // normally -1, a refresh leaves every menu closed.
        item.m_options.SetActive(info.roleInfo.roleId == m_careSelectRoleid);
        item.roleid = info.roleInfo.roleId;
        item.m_eachother_care.SetActive(isEachotherCare);

        ClickListener.Get(item.btn_more).onClick = delegate (GameObject go)
        {
            // The state is read before UpdateAllCares, because that refresh closes every menu
            // including this one. Net effect: an open menu closes, while a closed menu opens and
            // all others close.
            bool active = item.m_options.activeSelf;
            UpdateAllCares();

            m_careSelectRoleid = info.roleInfo.roleId;
            if (active)
            {
                item.m_options.SetActive(false);
            }
            else
            {
                item.m_options.SetActive(true);
            }
            m_careSelectRoleid = -1;
        };
        ClickListener.Get(item.btn_remark).onClick = delegate (GameObject go)
        {
            item.m_options.SetActive(false);
            ViewMgr.Ins.ShowView<FriendRemarkPanel>(info);
        };
        ClickListener.Get(item.btn_cancel_care).onClick = delegate (GameObject go)
        {
            item.m_options.SetActive(false);
            // The care is only cancelled after the message box confirms; the list itself is
            // rebuilt later by the SCareCancel handler.
            MessageBoxPanel.Show(Utils.GetString(65), delegate
            {
                Singleton<FriendsMgr>.Ins.ToCancelCare(info.roleInfo.roleId);
            });
        };
        ClickListener.Get(item.btn_chat).onClick = delegate (GameObject go)
        {
            Singleton<ChatMgr>.Ins.ShowChat(info.roleInfo);
        };
        ClickListener.Get(item.m_image_bg).onClick = delegate (GameObject go)
        {
            ShowUserInfo(info.roleInfo.roleId);
        };
    }

    /// <summary>
    /// Fill callback for the mutual-care list; every row there is mutual, so the marker is always
    /// on.
    /// </summary>
    void SetEachotherCareItem(GameObject cell, int index)
    {
        GCareItem item = cell.GetComponent<GCareItem>();
        CareRoleInfo info = Singleton<FriendsMgr>.Ins.eachoterhcareList[index];
        ShowCareItem(item, info, true);
    }

    /// <summary>
    /// Fan cell fill: the mutual marker shows when the fan is also in the care list, and the
    /// distance is taken between the fan's GPS point and the player's own RoleMgr position.
    /// </summary>
    void SetFanItem(GameObject cell, int index)
    {
        GFansItem item = cell.GetComponent<GFansItem>();
        FansRoleInfo info = Singleton<FriendsMgr>.Ins.fansList[index];
        item.roleid = info.roleInfo.roleId;
        if (Singleton<FriendsMgr>.Ins.IsfansInCareList(info.roleInfo.roleId))
        {
            item.m_eachother_care.SetActive(true);
        }
        else
        {
            item.m_eachother_care.SetActive(false);
        }

        View.SetHeadSprite(item.m_image_head, info.roleInfo);
        View.SetHeadFrameSprite(item.m_head_frame, info.roleInfo.head_frame);
        if (info.roleInfo.sex == 1)
        {
            item.m_image_male.SetActive(true);
            item.m_image_female.SetActive(false);
        }
        else
        {
            item.m_image_male.SetActive(false);
            item.m_image_female.SetActive(true);
        }
        FriendsMgr.SetName(item.txt_role_name, info.roleInfo);
        // The label is built from both the fan's care count and fans count.
        View.SetLabelText(item.txt_role_fans_num, Utils.GetString(56, info.careNum, info.fansNum));
        ClickListener.Get(item.btn_chat).onClick = delegate (GameObject go)
        {
            Singleton<ChatMgr>.Ins.ShowChat(info.roleInfo);
        };
        ClickListener.Get(cell).onClick = delegate (GameObject go)
        {
            ShowUserInfo(info.roleInfo.roleId);
        };
        float distance = GameConst.GetDistance(info.GPS.weiDu, info.GPS.jingDu, Singleton<RoleMgr>.Ins.pos.weiDu, Singleton<RoleMgr>.Ins.pos.jingDu);
        View.SetLabelText(item.txt_distance, Utils.FormatDistance(distance));
    }

    /// <summary>
    /// Enemy cell fill; the last two labels show the role's lookTimes and beLookTimes values.
    /// </summary>
    void SetEnemyItem(GameObject cell, int index)
    {
        GEnemylistItem item = cell.GetComponent<GEnemylistItem>();
        LookPhotoRole info = Singleton<FriendsMgr>.Ins.enemyList[index];

        View.SetHeadSprite(item.m_head_image, info.roleInfo);
        View.SetHeadFrameSprite(item.m_head_frame, info.roleInfo.head_frame);

        if (info.roleInfo.sex == 1)
        {
            item.m_image_male.SetActive(true);
            item.m_image_female.SetActive(false);
        }
        else
        {
            item.m_image_male.SetActive(false);
            item.m_image_female.SetActive(true);
        }

        FriendsMgr.SetName(item.txt_role_name, info.roleInfo);
        ClickListener.Get(cell).onClick = delegate (GameObject go)
        {
            ShowUserInfo(info.roleInfo.roleId);
        };
        View.SetLabelText(item.txt_rob_num, info.lookTimes);
        View.SetLabelText(item.txt_bei_rob_num, info.beLookTimes);
    }

    /// <summary>
    /// Blacklist cell fill; the delete button asks FriendsMgr to remove the entry, and the panel is
    /// rebuilt when SBlackDelete arrives.
    /// </summary>
    void SetBlacklistItem(GameObject cell, int index)
    {
        GBlacklistItem item = cell.GetComponent<GBlacklistItem>();
        BlackRoleInfo info = Singleton<FriendsMgr>.Ins.blackList[index];
        item.roleid = info.roleInfo.roleId;

        View.SetHeadSprite(item.m_head_image, info.roleInfo);
        View.SetHeadFrameSprite(item.m_head_frame, info.roleInfo.head_frame);
        if (info.roleInfo.sex == 1)
        {
            item.m_image_male.SetActive(true);
            item.m_image_female.SetActive(false);
        }
        else
        {
            item.m_image_male.SetActive(false);
            item.m_image_female.SetActive(true);
        }
        FriendsMgr.SetName(item.txt_role_name, info.roleInfo);
        // The blacklist time is formatted as a day by Utils.ConvertJavaTimeDay before it goes into
        // the label.
        View.SetLabelText(item.txt_add_time, Utils.GetString(57, Utils.ConvertJavaTimeDay(info.blackTime)));
        ClickListener.Get(item.btn_delete).onClick = delegate (GameObject go)
        {
            Singleton<FriendsMgr>.Ins.ToDeleteBlack(info.roleInfo.roleId);
        };
        ClickListener.Get(cell).onClick = delegate (GameObject go)
        {
            ShowUserInfo(info.roleInfo.roleId);
        };
    }

    void ShowUserInfo(long roleid)
    {
        RoleMgr.OpenRoleSpace(roleid);
    }

    /// <summary>
    /// When the cares tab is turned off, its cells are re-filled in place with ClearCareItem so no
    /// options menu stays open behind the other tab.
    /// </summary>
    void OnChangeCare(bool bCheck)
    {
        m_cares.SetActive(bCheck);
        if (m_dropdown_sort_fans.activeSelf)
        {
            m_dropdown_sort_fans.SetActive(false);
        }
        if (!bCheck)
        {
            if (m_bShowEachotherCare)
            {
                careListPanel.ResetNoPos(Singleton<FriendsMgr>.Ins.eachoterhcareList.Count, 
                    SetEachotherCareItem, ClearCareItem);
            }
            else
            {
                careListPanel.ResetNoPos(Singleton<FriendsMgr>.Ins.careList.Count, 
                    SetCareItem, ClearCareItem);
            }
        }
    }

    /// <summary>
    /// Opening the fans tab counts as seeing the new fans: the badge is hidden and FriendsMgr is
    /// asked to clear its new-fans set.
    /// </summary>
    void OnChangeFans(bool bCheck)
    {
        m_fans.SetActive(bCheck);
        if (bCheck)
        {
            m_image_new_fans.SetActive(false);
            Singleton<FriendsMgr>.Ins.ToClearNewFans();

            if (m_dropdown_sort_care.activeSelf)
            {
                m_dropdown_sort_care.SetActive(false);
            }
        }
    }

    void OnChangeBlacklist(bool bCheck)
    {
        m_blacklist.SetActive(bCheck);
        if (m_dropdown_sort_care.activeSelf)
        {
            m_dropdown_sort_care.SetActive(false);
        }
        if (m_dropdown_sort_fans.activeSelf)
        {
            m_dropdown_sort_fans.SetActive(false);
        }
    }

    /// <summary>
    /// Only closes the drop-downs when the enemy tab is switched on; switching it off leaves them
    /// as they are.
    /// </summary>
    void OnChangeEnemy(bool bCheck)
    {
        m_enemy.SetActive(bCheck);
        if (bCheck)
        {
            if (m_dropdown_sort_care.activeSelf)
            {
                m_dropdown_sort_care.SetActive(false);
            }
            
            if (m_dropdown_sort_fans.activeSelf)
            {
                m_dropdown_sort_fans.SetActive(false);
            }
        }
    }
		
    /// <summary>
    /// Closes both drop-downs before hiding so they are not open on the next show.
    /// </summary>
    void OnBack(GameObject go)
    {
        if (m_dropdown_sort_care.activeSelf)
        {
            m_dropdown_sort_care.SetActive(false);
        }

        if (m_dropdown_sort_fans.activeSelf)
        {
            m_dropdown_sort_fans.SetActive(false);
        }

        Hide();
    }

    /// <summary>
    /// Clears the care panel and resets it from the chosen list. Sort handlers also call this with
    /// the current flag to redraw after reordering. The flag is stored last, so during the reset it
    /// still holds the old value.
    /// </summary>
    void OnOnlyShowEachotherCare(bool bCheck)
    {
        careListPanel.Clear();
        if (bCheck)
        {
            careListPanel.Reset(Singleton<FriendsMgr>.Ins.eachoterhcareList.Count, SetEachotherCareItem);
        }
        else
        {
            careListPanel.Reset(Singleton<FriendsMgr>.Ins.careList.Count, SetCareItem);
        }
        m_bShowEachotherCare = bCheck;
    }

    /// <summary>
    /// Maps a drop-down index to a care order: 0 online status, 1 care times, 2 recent contact; any
    /// other index, e.g. 5, keeps the online-status default.
    /// </summary>
    void OnCareSortChange(int index)
    {
        FriendsMgr.ListOrderType type = FriendsMgr.ListOrderType.CareOrderByOnlineStatus;
        if (index == 0)
        {
            type = FriendsMgr.ListOrderType.CareOrderByOnlineStatus;
        }
        else if (index == 1)
        {
            type = FriendsMgr.ListOrderType.CareOrderByCareTimes;
        }
        else if (index == 2)
        {
            type = FriendsMgr.ListOrderType.CareOrderByRecentcontact;
        }
        Singleton<FriendsMgr>.Ins.SortCareList(type);

        OnOnlyShowEachotherCare(m_bShowEachotherCare);
    }

    /// <summary>
    /// Index 1 sorts fans by fans count; every other index, including 0, sorts by care time.
    /// </summary>
    void OnFansSortChange(int index)
    {
        FriendsMgr.ListOrderType type = FriendsMgr.ListOrderType.FansorderByCareTimes;
        if (index == 1)
        {
            type = FriendsMgr.ListOrderType.FansOrderByFansCount;
        }
        Singleton<FriendsMgr>.Ins.SortFansList(type);
        fansListPanel.Reset(Singleton<FriendsMgr>.Ins.fansList.Count, SetFanItem);
    }

    void OnSOnlineStatushandler(gs.friends.msg.SOnlineStatus info)
    {
        UpdateAllCares();
    }

    /// <summary>
    /// A rename can touch any list that shows names, so the care, search and fans cells are all
    /// refreshed in place without changing row counts.
    /// </summary>
    void OnSChangeRenamehandler(gs.friends.msg.SChangeRename info)
    {
        UpdateAllCares();
        searchResultPanel.UpdateAllCell(SetSearchCareItem);
        fansListPanel.UpdateAllCell(SetFanItem);
    }

    /// <summary>
    /// Rebuilds the care list for the current filter, refreshes fan cells whose mutual marker may
    /// have changed, updates the care count and removes the cancelled role from the search results.
    /// </summary>
    void OnSCareCancelhandler(gs.friends.msg.SCareCancel info)
    {
        careListPanel.Clear();
        if (m_bShowEachotherCare)
        {
            careListPanel.ResetNoPos(Singleton<FriendsMgr>.Ins.eachoterhcareList.Count, SetEachotherCareItem);
        }
        else
        {
            careListPanel.ResetNoPos(Singleton<FriendsMgr>.Ins.careList.Count, SetCareItem);
        }
        fansListPanel.UpdateAllCell(SetFanItem);
        View.SetLabelText(txt_care_count, Utils.GetString(87, Singleton<FriendsMgr>.Ins.careList.Count));
        // Skipped when info is null, as when OnSCarehandler calls this. Only the first matching
        // entry is removed; the search panel is then reset to the shorter list so no cell indexes
        // past its end.
        for (int i = 0; i < searchCareList.Count; ++i)
        {
            CareRoleInfo info1 = searchCareList[i];
            if (info != null && info1.roleInfo.roleId == info.roleId)
            {
                searchCareList.RemoveAt(i);
                searchResultPanel.Clear();
                searchResultPanel.ResetNoPos(searchCareList.Count, SetSearchCareItem);
                break;
            }
        }
    }

    /// <summary>
    /// A new care needs the same refresh as a cancelled one, minus the search-list removal, so null
    /// is passed to skip that part.
    /// </summary>
    void OnSCarehandler(gs.friends.msg.SCare info)
    {
        OnSCareCancelhandler(null);
    }

    /// <summary>
    /// In mutual mode the set of mutual cares can change size, so that list is rebuilt; in the full
    /// list only the mutual markers change, so cells are refreshed in place. The fans list, its
    /// count and the new-fans badge are then updated.
    /// </summary>
    void OnSFansAddhandler(gs.friends.msg.SFansAdd info)
    {
        if (m_bShowEachotherCare)
        {
            careListPanel.Clear();
            careListPanel.ResetNoPos(Singleton<FriendsMgr>.Ins.eachoterhcareList.Count, SetEachotherCareItem);
        }
        else
        {
            careListPanel.UpdateAllCell(SetCareItem);
        }
        fansListPanel.ResetNoPos(Singleton<FriendsMgr>.Ins.fansList.Count, SetFanItem);
        View.SetLabelText(txt_fans_count, Utils.GetString(88, Singleton<FriendsMgr>.Ins.fansList.Count));
        ShowNewFansCount();
    }

    /// <summary>
    /// Tab closed: the badge shows the size of FriendsMgr's new-fans set and hides when it is 0.
    /// Tab open: the badge stays hidden, and while the panel is shown a non-empty set is cleared
    /// because the user is already looking at the fans.
    /// </summary>
    void ShowNewFansCount()
    {
        var toggle = btn_fans.GetComponent<Toggle>();
        if (!toggle.isOn)
        {
            if (Singleton<FriendsMgr>.Ins.newFansSet.Count > 0)
            {
                View.SetLabelText(txt_new_fans_count, Singleton<FriendsMgr>.Ins.newFansSet.Count);
                m_image_new_fans.SetActive(true);
            }
            else
            {
                m_image_new_fans.SetActive(false);
            }
        }
        else
        {
            if (Singleton<FriendsMgr>.Ins.newFansSet.Count > 0 && IsShow)
            {
                Singleton<FriendsMgr>.Ins.ToClearNewFans();
            }
            m_image_new_fans.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the fans panel first so cells of the removed fan are not reused, then runs the
    /// fan-add refresh with null.
    /// </summary>
    void OnSFansCuthandler(SFansCut info)
    {
        fansListPanel.Clear();
        OnSFansAddhandler(null);
    }

    void OnSBlackhandler(gs.friends.msg.SBlack info)
    {
        blacklistPanel.ResetNoPos(Singleton<FriendsMgr>.Ins.blackList.Count, SetBlacklistItem);
        View.SetLabelText(txt_blacklist_count, Utils.GetString(89, Singleton<FriendsMgr>.Ins.blackList.Count));
    }

    /// <summary>
    /// Unlike OnSBlackhandler, this clears the panel before resetting, since the list has just
    /// become shorter.
    /// </summary>
    void OnSBlackDeletehandler(gs.friends.msg.SBlackDelete info)
    {
        blacklistPanel.Clear();
        blacklistPanel.ResetNoPos(Singleton<FriendsMgr>.Ins.blackList.Count, SetBlacklistItem);
        View.SetLabelText(txt_blacklist_count, Utils.GetString(89, Singleton<FriendsMgr>.Ins.blackList.Count));
    }

    /// <summary>
    /// An empty key closes search and restores the care list. Otherwise the results are filled into
    /// searchCareList and the search panel replaces the care panel.
    /// </summary>
    void OnSearchCares(string strKey)
    {
        if (strKey.Length == 0)
        {
            btn_cancel_search.SetActive(false);
            m_image_to_search.SetActive(true);
            scp_search.SetActive(false);
            scp_cares.SetActive(true);
            return;
        }
        searchCareList.Clear();
        Singleton<FriendsMgr>.Ins.SearchFriends(strKey, searchCareList);
        scp_search.SetActive(true);
        scp_cares.SetActive(false);
        btn_cancel_search.SetActive(true);
        m_image_to_search.SetActive(false);
        searchResultPanel.Reset(searchCareList.Count, SetSearchCareItem);
    }

    /// <summary>
    /// Clears the input text and the results, then restores the care list view. searchResultPanel
    /// itself is not reset here.
    /// </summary>
    void OnCancelSearchCare(GameObject go)
    {
        var inp = inp_search.GetComponent<InputField>();
        inp.text = string.Empty;
        btn_cancel_search.SetActive(false);
        m_image_to_search.SetActive(true);
        scp_search.SetActive(false);
        scp_cares.SetActive(true);
        searchCareList.Clear();
    }

    /// <summary>
    /// Fill callback for search rows, indexed into searchCareList; the mutual marker is worked out
    /// as in SetCareItem.
    /// </summary>
    void SetSearchCareItem(GameObject cell, int index)
    {
        GCareItem item = cell.GetComponent<GCareItem>();
        CareRoleInfo info = searchCareList[index];
        ShowCareItem(item, info, Singleton<FriendsMgr>.Ins.IsCareInFansList(info.roleInfo.roleId));
    }

    /// <summary>
    /// Refreshing the care cells first closes any open options menu before the search view opens.
    /// </summary>
    void OnOpenSearchPanel(GameObject go)
    {
        UpdateAllCares();
        ViewMgr.Ins.ShowView<FriendSearchPanel>();
    }

    void OnToSortCares(GameObject go)
    {
        SetSortCareDropDown(!m_dropdown_sort_care.activeSelf);
    }

    /// <summary>
    /// Rotates the arrow by 180 degrees on z while the drop-down is open and sets it back to 0 when
    /// closed.
    /// </summary>
    void SetSortCareDropDown(bool bShow)
    {
        var tr = m_sort_care_arrow.GetComponent<RectTransform>();
        var euler = tr.eulerAngles;
        if (bShow)
        {
            euler.z = 180f;
        }
        else
        {
            euler.z = 0f;
        }
        tr.eulerAngles = euler;
        m_dropdown_sort_care.SetActive(bShow);
    }

    /// <summary>
    /// Each care-sort handler closes the drop-down, then returns if that order is already active.
    /// Otherwise it copies the option's label into the header, sorts in FriendsMgr and redraws with
    /// the current filter.
    /// </summary>
    void OnSortCaresByChatTime(GameObject go)
    {
        SetSortCareDropDown(false);
        if (Singleton<FriendsMgr>.Ins.CareOrderType == FriendsMgr.ListOrderType.CareOrderByRecentcontact)
        {
            return;
        }
        View.SetLabelText(txt_sort_care_type, View.GetLabelText(txt_caresort_chattime));
        Singleton<FriendsMgr>.Ins.SortCareList(FriendsMgr.ListOrderType.CareOrderByRecentcontact);

        OnOnlyShowEachotherCare(m_bShowEachotherCare);
    }

    void OnSortCaresByCareTime(GameObject go)
    {
        SetSortCareDropDown(false);
        if (Singleton<FriendsMgr>.Ins.CareOrderType == FriendsMgr.ListOrderType.CareOrderByCareTimes)
        {
            return;
        }
        View.SetLabelText(txt_sort_care_type, View.GetLabelText(txt_caresort_caretime));
        Singleton<FriendsMgr>.Ins.SortCareList(FriendsMgr.ListOrderType.CareOrderByCareTimes);

        OnOnlyShowEachotherCare(m_bShowEachotherCare);
    }

    void OnSortCaresByOnline(GameObject go)
    {
        SetSortCareDropDown(false);
        if (Singleton<FriendsMgr>.Ins.CareOrderType == FriendsMgr.ListOrderType.CareOrderByOnlineStatus)
        {
            return;
        }
        View.SetLabelText(txt_sort_care_type, View.GetLabelText(txt_caresort_online));
        Singleton<FriendsMgr>.Ins.SortCareList(FriendsMgr.ListOrderType.CareOrderByOnlineStatus);

        OnOnlyShowEachotherCare(m_bShowEachotherCare);
    }

    /// <summary>
    /// Toggles the fans sort drop-down; its open state decides the arrow angle.
    /// </summary>
    void OnToSortFans(GameObject go)
    {
        SetSortFansDropDown(!m_dropdown_sort_fans.activeSelf);
    }

    void SetSortFansDropDown(bool bShow)
    {
        var tr = m_sort_fans_arrow.GetComponent<RectTransform>();
        var euler = tr.eulerAngles;
        if (bShow)
        {
            euler.z = 180f;
        }
        else
        {
            euler.z = 0f;
        }
        tr.eulerAngles = euler;
        m_dropdown_sort_fans.SetActive(bShow);
    }

    /// <summary>
    /// Same pattern as the care sorts, but the fans panel is reset directly because the fans list
    /// has no filter.
    /// </summary>
    void OnSortFansByFansCount(GameObject go)
    {
        SetSortFansDropDown(false);
        if (Singleton<FriendsMgr>.Ins.FansOrderType == FriendsMgr.ListOrderType.FansOrderByFansCount)
        {
            return;
        }
        View.SetLabelText(txt_sort_fans_type, View.GetLabelText(txt_fanssort_fanscount));
        Singleton<FriendsMgr>.Ins.SortFansList(FriendsMgr.ListOrderType.FansOrderByFansCount);
        fansListPanel.Reset(Singleton<FriendsMgr>.Ins.fansList.Count, SetFanItem);
    }

    void OnSortFansByCareTime(GameObject go)
    {
        SetSortFansDropDown(false);
        if (Singleton<FriendsMgr>.Ins.FansOrderType == FriendsMgr.ListOrderType.FansorderByCareTimes)
        {
            return;
        }
        View.SetLabelText(txt_sort_fans_type, View.GetLabelText(txt_fanssort_fantime));
        Singleton<FriendsMgr>.Ins.SortFansList(FriendsMgr.ListOrderType.FansorderByCareTimes);
        fansListPanel.Reset(Singleton<FriendsMgr>.Ins.fansList.Count, SetFanItem);
    }

    /// <summary>
    /// Keeps the scroll position while redrawing the enemy list and its count label.
    /// </summary>
    void ReSetEnemyList()
    {
        enemyListPanel.ResetNoPos(Singleton<FriendsMgr>.Ins.enemyList.Count, SetEnemyItem);

        View.SetLabelText(txt_enemy_count, Utils.GetString(118, Singleton<FriendsMgr>.Ins.enemyList.Count));
    }

    /// <summary>
    /// Re-runs the current fill callback on the cells already showing, without changing the row
    /// count; used where contents change but the list length does not.
    /// </summary>
    void UpdateAllCares()
    {
        if (m_bShowEachotherCare)
        {
            careListPanel.UpdateAllCell(SetEachotherCareItem);
        } else
        {
            careListPanel.UpdateAllCell(SetCareItem);
        }
    }

    /// <summary>
    /// References are taken by fixed index from the GameObjectData array, so the order of that
    /// array on the object must match these indices; a reordered or shorter array gives wrong
    /// bindings or an index error. The cell templates get their item components added if missing,
    /// and the view then registers itself with ViewMgr.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        var arr = gameObject.GetComponent<GameObjectData>();
        btn_back = arr.GameObjects[0].gameObject;
        m_cares = arr.GameObjects[1].gameObject;
        scp_cares = arr.GameObjects[2].gameObject;
        m_fans = arr.GameObjects[3].gameObject;
        scp_fans = arr.GameObjects[4].gameObject;
        m_blacklist = arr.GameObjects[5].gameObject;
        scp_blacklist = arr.GameObjects[6].gameObject;
        btn_find = arr.GameObjects[7].gameObject;
        btn_care = arr.GameObjects[8].gameObject;
        btn_fans = arr.GameObjects[9].gameObject;
        btn_blacklist = arr.GameObjects[10].gameObject;
        txt_care_count = arr.GameObjects[11].gameObject;
        m_image_new_care = arr.GameObjects[12].gameObject;
        txt_new_care_count = arr.GameObjects[13].gameObject;
        txt_fans_count = arr.GameObjects[14].gameObject;
        m_image_new_fans = arr.GameObjects[15].gameObject;
        txt_new_fans_count = arr.GameObjects[16].gameObject;
        txt_blacklist_count = arr.GameObjects[17].gameObject;
        btn_sort_care = arr.GameObjects[18].gameObject;
        btn_sort_fans = arr.GameObjects[19].gameObject;
        m_dropdown_sort_care = arr.GameObjects[20].gameObject;
        m_dropdown_sort_fans = arr.GameObjects[21].gameObject;
        m_cell = View.AddComponentIfNotExist<GCareItem>(arr.GameObjects[22].gameObject);
        ckb_eachother_care = arr.GameObjects[23].gameObject;
        btn_cancel_search = arr.GameObjects[24].gameObject;
        scp_search = arr.GameObjects[25].gameObject;
        inp_search = arr.GameObjects[26].gameObject;
        m_image_to_search = arr.GameObjects[27].gameObject;
        txt_sort_care_type = arr.GameObjects[28].gameObject;
        m_sort_care_arrow = arr.GameObjects[29].gameObject;
        btn_caresort_online = arr.GameObjects[30].gameObject;
        txt_caresort_online = arr.GameObjects[31].gameObject;
        btn_caresort_caretime = arr.GameObjects[32].gameObject;
        txt_caresort_caretime = arr.GameObjects[33].gameObject;
        btn_caresort_chattime = arr.GameObjects[34].gameObject;
        txt_caresort_chattime = arr.GameObjects[35].gameObject;
        txt_sort_fans_type = arr.GameObjects[36].gameObject;
        m_sort_fans_arrow = arr.GameObjects[37].gameObject;
        btn_fanssort_fanstime = arr.GameObjects[38].gameObject;
        txt_fanssort_fantime = arr.GameObjects[39].gameObject;
        btn_fanssort_fanscount = arr.GameObjects[40].gameObject;
        txt_fanssort_fanscount = arr.GameObjects[41].gameObject;
        btn_enemy = arr.GameObjects[42].gameObject;
        txt_enemy_count = arr.GameObjects[43].gameObject;
        m_enemy = arr.GameObjects[44].gameObject;
        scp_enemy = arr.GameObjects[45].gameObject;
        m_relation_tab = arr.GameObjects[46].gameObject;
        m_cell_0 = View.AddComponentIfNotExist<GCareItem>(arr.GameObjects[47].gameObject);
        m_cell_1 = View.AddComponentIfNotExist<GFansItem>(arr.GameObjects[48].gameObject);
        m_cell_2 = View.AddComponentIfNotExist<GBlacklistItem>(arr.GameObjects[49].gameObject);
        m_cell_3 = View.AddComponentIfNotExist<GEnemylistItem>(arr.GameObjects[50].gameObject);
        ViewMgr.Ins.addView(this);
    }
}
