/*
 * Shows a leaderboard panel with three tabs, each with its own ranking choices, plus a switch
 * between server-wide and friend scope and a time-window picker. Most click handlers update the
 * shared static selection fields and then call ChooseList. ChooseList either replays a list cached
 * in _rankDic or sends a request to the game server. The SRankList and SFriendRankList handlers
 * are subscribed only while the panel is shown; they cache each reply and draw it through SetData,
 * which fills the player's own row, rebuilds the scroll list through SetRankItem and slides the
 * rows in. Clear runs on every show and hide, so each opening starts from the default selection
 * with an empty cache.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using cfg;
using DG.Tweening;
using gs.rank.msg;

public class RankPanel : View
{
    /// <summary>
    /// Top-level tabs; ChangeBtn shows the sub-button group that matches the current value.
    /// </summary>
    private enum BtnType
    {
        Duanwei = 1,
        Duizhan = 2,
        Renqi = 3
    }
    /// <summary>
    /// Ranking scope. Its numeric value is also the leading factor of the cache key built by
    /// GetKey.
    /// </summary>
    private enum RankServerType
    {
        AllServer = 1, //全服
        Friend = 2,  //好友
    }

    /// <summary>
    /// Client-side ranking kinds. These values are not sent as they are: RankTypeToServer turns
    /// them into the server codes used in requests and cache keys.
    /// </summary>
    private enum RankType
    {
        Role2Role_OccupyLand = 1,
        Role2Role_KillNum = 2,
        Role2Robot_OccupyLand = 3,
        Role2Robot_KillNum = 4,

        Charm = 5, //魅力
        Fans = 6,  //粉丝

        Duanwei = 7 //段位
    }

    /// <summary>
    /// Time windows. Unlike RankType, the numeric value is cast and sent directly as the request's
    /// timeType.
    /// </summary>
    private enum RankTimeType
    {
        Day = 1,   //今日
        Week = 2,  //本周
        Month = 3, //本月

        Total = 4  //总榜
    }

    private GameObject btn_rank_close;
    private UIScrollPanel _uIScrollPanel;
    private GameObject scp_mianji;
    private GameObject m_rank;
    private GameObject m_my_area;
    private GRankItem m_cell;
    private GameObject btn_day;
    private GameObject btn_week;
    private GameObject btn_month;
    private GameObject btn_all_rank;
    private GameObject m_rank_page;
    private GameObject btn_all_server;
    private GameObject btn_friend_rank;
    private GameObject txt_area_precent;
    private GameObject txt_name;
    private GameObject txt_no_area_go;
    private GameObject m_top;
    private GameObject m_gold;
    private GameObject m_copper;
    private GameObject m_sliver;
    private GameObject m_my_head;
    private GameObject m_no_rank;
    private GameObject txt_rank;
    private GameObject m_female;
    private GameObject m_male;
    private GameObject m_cell_bg;
    private GameObject m_battle_level_root;
    private GameObject m_battle_level_icon;
    private GameObject[] m_battle_stars;
    private GameObject m_battle_starsObj;
    private GameObject m_battle_star;
    private GameObject txt_battle_level;
    private GameObject txt_my_region;
    private GameObject m_date_btns;
    private GameObject txt_date_title;
    private GameObject m_btns_duizhan;
    private GameObject btn_area;
    private GameObject btn_kill;
    private GameObject m_btns_renqi;
    private GameObject btn_fans;
    private GameObject btn_charm;
    private GameObject m_btns_duanwei;
    private GameObject btn_saiji;
    private GameObject btn_duanwei;
    private GameObject btn_duizhan;
    private GameObject btn_renqi;
    private GameObject btn_date;
    private GameObject m_txt_duanwei;
    private GameObject m_txt_fans;
    private GameObject m_txt_charm;
    private GameObject txt_battle_name;
    private GameObject m_bg;
    private GameObject m_head_frame;

    /// <summary>
    /// Each field is taken from a fixed slot of the GameObjectData list, so the slot order must
    /// match the prefab exactly. Slot 27 is read twice: once for its UIGameObjectList star objects
    /// and once as the GameObject itself.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        var data = this.gameObject.GetComponent<GameObjectData>();
        btn_rank_close = data.GameObjects[0].gameObject;
        scp_mianji = data.GameObjects[1].gameObject;
        m_rank = data.GameObjects[2].gameObject;
        m_my_area = data.GameObjects[3].gameObject;
        m_cell = View.AddComponentIfNotExist<GRankItem>(data.GameObjects[4].gameObject);
        btn_day = data.GameObjects[5].gameObject;
        btn_week = data.GameObjects[6].gameObject;
        btn_month = data.GameObjects[7].gameObject;
        btn_all_rank = data.GameObjects[8].gameObject;
        m_rank_page = data.GameObjects[9].gameObject;
        btn_all_server = data.GameObjects[10].gameObject;
        btn_friend_rank = data.GameObjects[11].gameObject;
        txt_area_precent = data.GameObjects[12].gameObject;
        txt_name = data.GameObjects[13].gameObject;
        txt_no_area_go = data.GameObjects[14].gameObject;
        m_top = data.GameObjects[15].gameObject;
        m_gold = data.GameObjects[16].gameObject;
        m_copper = data.GameObjects[17].gameObject;
        m_sliver = data.GameObjects[18].gameObject;
        m_my_head = data.GameObjects[19].gameObject;
        m_no_rank = data.GameObjects[20].gameObject;
        txt_rank = data.GameObjects[21].gameObject;
        m_female = data.GameObjects[22].gameObject;
        m_male = data.GameObjects[23].gameObject;
        m_cell_bg = data.GameObjects[24].gameObject;
        m_battle_level_root = data.GameObjects[25].gameObject;
        m_battle_level_icon = data.GameObjects[26].gameObject;
        m_battle_stars = data.GameObjects[27].gameObject.GetComponent<UIGameObjectList>().objects;
        m_battle_starsObj = data.GameObjects[27].gameObject;
        m_battle_star = data.GameObjects[28].gameObject;
        txt_battle_level = data.GameObjects[29].gameObject;
        txt_my_region = data.GameObjects[30].gameObject;
        m_date_btns = data.GameObjects[31].gameObject;
        txt_date_title = data.GameObjects[32].gameObject;
        m_btns_duizhan = data.GameObjects[33].gameObject;
        btn_area = data.GameObjects[34].gameObject;
        btn_kill = data.GameObjects[35].gameObject;
        m_btns_renqi = data.GameObjects[36].gameObject;
        btn_fans = data.GameObjects[37].gameObject;
        btn_charm = data.GameObjects[38].gameObject;
        m_btns_duanwei = data.GameObjects[39].gameObject;
        btn_saiji = data.GameObjects[40].gameObject;
        btn_duanwei = data.GameObjects[41].gameObject;
        btn_duizhan = data.GameObjects[42].gameObject;
        btn_renqi = data.GameObjects[43].gameObject;
        btn_date = data.GameObjects[44].gameObject;
        m_txt_duanwei = data.GameObjects[45].gameObject;
        m_txt_fans = data.GameObjects[46].gameObject;
        m_txt_charm = data.GameObjects[47].gameObject;
        txt_battle_name = data.GameObjects[48].gameObject;
        m_bg = data.GameObjects[49].gameObject;
        m_head_frame = data.GameObjects[50].gameObject;

        ViewMgr.Ins.addView(this);
    }

    /// <summary>
    /// Static, so the selection is shared by every RankPanel instance and outlives a single
    /// showing. Clear resets it whenever the panel is shown or hidden.
    /// </summary>
    private static BtnType _btnType = BtnType.Duanwei;
    private static RankServerType _rankServerType = RankServerType.AllServer;
    private static RankType _rankType = RankType.Role2Role_OccupyLand;
    private static RankTimeType _rankTimeType = RankTimeType.Day;

    /// <summary>
    /// Switching to the battle tab always starts on today's territory ranking. The radio buttons
    /// are set by hand to match, because the state fields are changed directly rather than through
    /// a click on btn_area.
    /// </summary>
    private void OnClickDuizhan(GameObject o)
    {
        _btnType = BtnType.Duizhan;
        ChangeBtn();

        _rankTimeType = RankTimeType.Day;
        _rankType = RankType.Role2Role_OccupyLand;

        btn_area.GetComponent<RadioButton>().isChecked = true;
        btn_kill.GetComponent<RadioButton>().isChecked = false;
        View.SetLabelText(txt_date_title, Utils.GetString(105));
        ChooseList();
    }
    /// <summary>
    /// The popularity tab always opens on the all-time fans ranking, and the fans/charm radio pair
    /// is set to agree with it.
    /// </summary>
    private void OnClickRenqi(GameObject o)
    {
        _btnType = BtnType.Renqi;
        ChangeBtn();

        _rankTimeType = RankTimeType.Total;
        _rankType = RankType.Fans;

        btn_fans.GetComponent<RadioButton>().isChecked = true;
        btn_charm.GetComponent<RadioButton>().isChecked = false;
        ChooseList();
    }
    private void OnClickDuanwei(GameObject o)
    {
        _btnType = BtnType.Duanwei;
        ChangeBtn();

        _rankTimeType = RankTimeType.Total;
        _rankType = RankType.Duanwei;
        ChooseList();
    }
    /// <summary>
    /// Picking a sub-ranking on the battle tab resets the window to Day, whatever window was chosen
    /// before.
    /// </summary>
    private void OnClickArea(GameObject o)
    {
        _rankTimeType = RankTimeType.Day;
        _rankType = RankType.Role2Role_OccupyLand;
        View.SetLabelText(txt_date_title, Utils.GetString(105));
        ChooseList();
    }
    private void OnClickKill(GameObject o)
    {
        _rankTimeType = RankTimeType.Day;
        _rankType = RankType.Role2Role_KillNum;
        View.SetLabelText(txt_date_title, Utils.GetString(105));
        ChooseList();
    }
    private void OnClickFans(GameObject o)
    {
        _rankTimeType = RankTimeType.Total;
        _rankType = RankType.Fans;
        ChooseList();
    }
    private void OnClickCharm(GameObject o)
    {
        _rankTimeType = RankTimeType.Total;
        _rankType = RankType.Charm;
        ChooseList();
    }
    /// <summary>
    /// Returning early when the scope has not changed avoids a repeated cache lookup, redraw and
    /// possible server request.
    /// </summary>
    private void OnClickAllServer(GameObject o)
    {
        if (_rankServerType == RankServerType.AllServer)
            return;
        _rankServerType = RankServerType.AllServer;
        ChooseList();
    }
    private void OnClickFriendRank(GameObject o)
    {
        if (_rankServerType == RankServerType.Friend)
            return;
        _rankServerType = RankServerType.Friend;
        ChooseList();
    }
    /// <summary>
    /// Each time-window handler returns early if that window is already chosen, then refetches,
    /// closes the drop-down and sets the title label. The label ids are 105 for Day, 104 for Week,
    /// 103 for Month and 102 for Total.
    /// </summary>
    private void OnClickDay(GameObject o)
    {
        if (_rankTimeType == RankTimeType.Day)
            return;
        _rankTimeType = RankTimeType.Day;
        ChooseList();
        m_date_btns.SetActive(false);
        View.SetLabelText(txt_date_title, Utils.GetString(105));
    }
    private void OnClickWeek(GameObject o)
    {
        if (_rankTimeType == RankTimeType.Week)
            return;
        _rankTimeType = RankTimeType.Week;
        ChooseList();
        m_date_btns.SetActive(false);
        View.SetLabelText(txt_date_title, Utils.GetString(104));
    }
    private void OnClickMonth(GameObject o)
    {
        if (_rankTimeType == RankTimeType.Month)
            return;
        _rankTimeType = RankTimeType.Month;
        ChooseList();
        m_date_btns.SetActive(false);
        View.SetLabelText(txt_date_title, Utils.GetString(103));
    }
    private void OnClickAllRank(GameObject o)
    {
        if (_rankTimeType == RankTimeType.Total)
            return;
        _rankTimeType = RankTimeType.Total;
        ChooseList();
        m_date_btns.SetActive(false);
        View.SetLabelText(txt_date_title, Utils.GetString(102));
    }
    /// <summary>
    /// Opening the drop-down re-syncs all four checkboxes from _rankTimeType, since other handlers
    /// change the window without touching them.
    /// </summary>
    private void OnClickDate(GameObject o)
    {
        m_date_btns.SetActive(!m_date_btns.activeSelf);
        View.SetCheckbox(btn_day, _rankTimeType == RankTimeType.Day);
        View.SetCheckbox(btn_week, _rankTimeType == RankTimeType.Week);
        View.SetCheckbox(btn_month, _rankTimeType == RankTimeType.Month);
        View.SetCheckbox(btn_all_rank, _rankTimeType == RankTimeType.Total);
    }

    protected override void onInit()
    {
        // The template cell's x position becomes the resting x that ListAnimation slides every row
        // back to. The template itself is then hidden, and the scroll panel shows copies instead.
        _posx = m_cell.transform.localPosition.x;
        m_my_area.SetActive(false);
        _uIScrollPanel = scp_mianji.GetComponent<UIScrollPanel>();
        m_cell.gameObject.SetActive(false);
        UIEventListener.Get(btn_duizhan).onClick = OnClickDuizhan;
        UIEventListener.Get(btn_renqi).onClick = OnClickRenqi;
        UIEventListener.Get(btn_duanwei).onClick = OnClickDuanwei;
        UIEventListener.Get(btn_area).onClick = OnClickArea;
        UIEventListener.Get(btn_kill).onClick = OnClickKill;
        UIEventListener.Get(btn_fans).onClick = OnClickFans;
        UIEventListener.Get(btn_charm).onClick = OnClickCharm;

        UIEventListener.Get(btn_all_server).onClick = OnClickAllServer;
        UIEventListener.Get(btn_friend_rank).onClick = OnClickFriendRank;

        UIEventListener.Get(btn_day).onClick = OnClickDay;
        UIEventListener.Get(btn_week).onClick = OnClickWeek;
        UIEventListener.Get(btn_month).onClick = OnClickMonth;
        UIEventListener.Get(btn_all_rank).onClick = OnClickAllRank;
        UIEventListener.Get(btn_date).onClick = OnClickDate;
        UIEventListener.Get(btn_rank_close).onClick = OnClickCloseRank;
    }
    /// <summary>
    /// Slides the panel out to _end, then puts it back at _start before hiding. ShowViewAni reads
    /// the current position as its new _start, so without this reset each reopen would start
    /// further to the left.
    /// </summary>
    void OnClickCloseRank(GameObject go)
    {
        m_bg.SetActive(false);
        m_rank.transform.DOLocalMove(_end, 0.4f).SetEase(Ease.InSine).OnComplete(() =>
        {
            m_rank.transform.localPosition = _start;
            Hide();
        });
    }

    /// <summary>
    /// Removing the handlers balances the += in onShow, so repeated show/hide cycles never register
    /// a handler twice and replies stop reaching a hidden panel.
    /// </summary>
    protected override void onHide(string childView=null)
    {
        SRankList.handler -= SRankListHandle;
        SFriendRankList.handler -= SFriendRankListHandle;
        Clear();
    }

    /// <summary>
    /// The reply handlers are subscribed before ChooseList sends any request, so a reply to that
    /// first request finds them in place.
    /// </summary>
    protected override void onShow(object param = null, string childView=null)
    {
        m_bg.SetActive(true);
        ShowViewAni();
        Clear();
        SRankList.handler += SRankListHandle;
        SFriendRankList.handler += SFriendRankListHandle;
        ChooseList();
    }
    /// <summary>
    /// Restores the default selection: the rank (Duanwei) tab, all-time window and server-wide
    /// scope. The other tabs' radio pairs are preset to their first choices (area, fans), which
    /// matches what OnClickDuizhan and OnClickRenqi select. Emptying _rankDic forces fresh server
    /// data on every opening.
    /// </summary>
    private void Clear()
    {
        btn_duanwei.GetComponent<RadioButton>().isChecked = true;
        btn_duizhan.GetComponent<RadioButton>().isChecked = false;
        btn_renqi.GetComponent<RadioButton>().isChecked = false;
        btn_area.GetComponent<RadioButton>().isChecked = true;
        btn_kill.GetComponent<RadioButton>().isChecked = false;
        btn_fans.GetComponent<RadioButton>().isChecked = true;
        btn_charm.GetComponent<RadioButton>().isChecked = false;
        btn_all_server.GetComponent<RadioButton>().isChecked = true;
        btn_friend_rank.GetComponent<RadioButton>().isChecked = false;
        View.SetCheckbox(btn_day, false);
        View.SetCheckbox(btn_week, false);
        View.SetCheckbox(btn_month, false);
        View.SetCheckbox(btn_all_rank, true);
        _rankServerType = RankServerType.AllServer;
        _rankType = RankType.Duanwei;
        _rankTimeType = RankTimeType.Total;

        _btnType = BtnType.Duanwei;

        _rankDic.Clear();
        m_date_btns.SetActive(false);
        View.SetLabelText(txt_date_title, Utils.GetString(105));
        ChangeBtn();
    }
    /// <summary>
    /// Server-wide replies are cached under scope 1 (AllServer), with the rank and time codes read
    /// from the reply. Only the first reply per key is stored, but every reply is displayed.
    /// </summary>
    private void SRankListHandle(SRankList s)
    {
        int key = GetKey((int)1, s.rankType, s.timeType);
        SRankList rank;
        if (!_rankDic.TryGetValue(key, out rank))
        {
            _rankDic.Add(key, s);
        }
        _tempList = s;

        SetData();
    }
    /// <summary>
    /// Friend replies are turned into an SRankList so the drawing code can serve both scopes. The
    /// player's own score is copied into self when they appear in the list. sortRank.list refers to
    /// the same list as msg.list, so the sort reorders the message's list in place.
    /// </summary>
    private void SFriendRankListHandle(SFriendRankList msg)
    {
        int key = GetKey((int)2, msg.rankType, msg.timeType);
        SRankList rank;
        SRankList sortRank = new SRankList();
        for (int i = 0; i < msg.list.Count; i++)
        {
            if (msg.list[i].roleInfo.roleId == RoleMgr.Ins.RoleId)
            {
                SelfRankInfo own = new SelfRankInfo();
                own.curBetter = msg.list[i].curBetter;
                sortRank.self = own;
                break;
            }
        }
        sortRank.list = msg.list;
        // SortItem orders by curBetter from high to low and breaks ties by the larger roleId
        // first. For example, scores 50 and 80 put 80 first, and a tie at 50 between ids 7 and 3
        // puts 7 first.
        sortRank.list.Sort(SortItem);
        if (!_rankDic.TryGetValue(key, out rank))
        {
            _rankDic.Add(key, sortRank);
        }
        _tempList = sortRank;
        SetData();
    }
    /// <summary>
    /// The order matters: SetRankData hands the scroll panel SetRankItem, which collects the rows
    /// into _gos, and ListAnimation then works on that collection.
    /// </summary>
    private void SetData()
    {
        m_my_area.SetActive(true);
        SetPlayerData();
        SetRankData();
        ListAnimation();
    }
    private void SetPlayerData()
    {
        var self = _tempList.self;
        var rank = MyTopNum();
        // MyTopNum returns DEFULT_RANK_NUM + 1 when the player is not in the list, so this branch
        // covers both being absent and being listed beyond the ranked cutoff.
        if (rank > Consts.DEFULT_RANK_NUM)
        {
            m_top.SetActive(false);
            txt_no_area_go.SetActive(true);
            m_no_rank.SetActive(true);
            txt_rank.SetActive(false);
        }
        else
        {
            txt_rank.SetActive(true);
            m_top.SetActive(true);
            txt_no_area_go.SetActive(false);
            m_no_rank.SetActive(false);
            m_gold.SetActive(rank == 1);
            m_sliver.SetActive(rank == 2);
            m_copper.SetActive(rank == 3);
            View.SetLabelText(txt_rank, rank);
        }
        View.SetLabelText(txt_name, RoleMgr.Ins.RoleName);
        if (_rankType == RankType.Duanwei)
        {
            txt_area_precent.SetActive(false);
            m_battle_level_root.SetActive(true);
            GameConst.SetBattleLevel(self.curBetter, txt_battle_level, m_battle_stars, m_battle_level_icon, m_battle_level_root, m_battle_star, txt_battle_name, false);
        }
        else
        {
            txt_area_precent.SetActive(true);
            m_battle_level_root.SetActive(false);
        }
        View.SetLabelText(txt_my_region, string.IsNullOrEmpty(RoleMgr.Ins.RegionProvince) ? Utils.GetString(100) : RoleMgr.Ins.RegionProvince);

        if (_rankType == RankType.Role2Robot_OccupyLand || _rankType == RankType.Role2Role_OccupyLand)
        {
            // Territory scores are shown as a percentage with two decimals. For example, curBetter
            // 900 gives 900 * 100 / 3600 = 25, formatted as "25.00" and passed into string 28.
            string text = string.Format("{0:N2}", self.curBetter * 100.0f / 3600);
            View.SetLabelText(txt_area_precent, Utils.GetString(28,text));
        }
        else
        {
            View.SetLabelText(txt_area_precent, self.curBetter);
        }
        m_male.SetActive(RoleMgr.Ins.Gender == 1);
        m_female.SetActive(RoleMgr.Ins.Gender == 2);
        RoleMgr.SetOwnHead(m_my_head);
        View.SetHeadFrameSprite(m_head_frame, RoleMgr.Ins.HeadFrameId);
    }
    /// <summary>
    /// Clearing _gos before Reset means only rows built for the new list take part in the slide-in
    /// animation.
    /// </summary>
    private void SetRankData()
    {
        scp_mianji.SetActive(true);
        _uIScrollPanel.Clear();
        _gos.Clear();
        _uIScrollPanel.Reset(_tempList.list.Count, SetRankItem);
    }
    private void SetRankItem(GameObject cell, int index)
    {
        GRankItem item = cell.GetComponent<GRankItem>();
        var info = _tempList.list[index];
        // index is zero-based, so the displayed rank is index + 1. Ranks 1 to 3 get the gold,
        // silver or copper badge, and higher ranks get the plain badge.
        int i = index + 1;
        item.m_gold.SetActive(i == 1);
        item.m_sliver.SetActive(i == 2);
        item.m_copper.SetActive(i == 3);
        item.m_no_rank.SetActive(false);
        item.m_no_rank.SetActive(i > 3);
        item.m_male.SetActive(info.roleInfo.sex == 1);
        item.m_female.SetActive(info.roleInfo.sex == 2);
        View.SetLabelText(item.txt_rank, i);
        var remarkName = FriendsMgr.Ins.GetRemarkName(info.roleInfo.roleId);
        // A friend's remark name replaces the role's own name whenever GetRemarkName returns a
        // non-empty string.
        View.SetLabelText(item.txt_name, remarkName == string.Empty ? info.roleInfo.name : remarkName);
        // Plain assignment rather than += means a cell reused for another row keeps only the
        // handler for its latest row. The lambda captures this row's info.
        ClickListener.Get(item.gameObject).onClick = (o =>
        {
            RoleMgr.OpenRoleSpace(info.roleInfo.roleId);
        });

        if (_rankType == RankType.Duanwei)
        {
            item.txt_area_precent.SetActive(false);
            item.m_battle_level_root.SetActive(true);
            GameConst.SetBattleLevel(info.curBetter, item.txt_battle_level, item.m_battle_level_stars, item.m_battle_icon, item.m_battle_level_root, item.m_battle_txt_root, item.txt_battle_name, false);
        }
        else
        {
            item.txt_area_precent.SetActive(true);
            item.m_battle_level_root.SetActive(false);
        }
        if (_rankType == RankType.Role2Robot_OccupyLand || _rankType == RankType.Role2Role_OccupyLand)
        {
            string text = string.Format("{0:N2}", info.curBetter * 100.0f / 3600);
            View.SetLabelText(item.txt_area_precent, Utils.GetString(28,text));
        }
        else
        {
            View.SetLabelText(item.txt_area_precent, info.curBetter);
        }
        View.SetLabelText(item.txt_region,
            string.IsNullOrEmpty(info.roleInfo.province) ? Utils.GetString(100) : info.roleInfo.province);
        View.SetHeadSprite(item.m_head, info.roleInfo.roleId, info.roleInfo.headId, info.roleInfo.photo_vision);

        View.SetHeadFrameSprite(item.m_head_frame, info.roleInfo.head_frame);

        // The Contains check keeps _gos free of duplicates when the scroll panel passes the same
        // cell in more than once.
        if (!_gos.Contains(cell))
            _gos.Add(cell);
    }

    /// <summary>
    /// After fetching, it shows the header that fits the ranking kind. The date button is shown
    /// only for the two player-versus-player battle rankings, which are the only ones offered more
    /// than one window.
    /// </summary>
    private void ChooseList()
    {
        ChooseList(_rankServerType, _rankType, _rankTimeType);
        m_txt_charm.SetActive(_rankType == RankType.Charm);
        m_txt_fans.SetActive(_rankType== RankType.Fans);
        m_txt_duanwei.SetActive(_rankType == RankType.Duanwei);
        btn_date.SetActive(_rankType== RankType.Role2Role_OccupyLand|| _rankType == RankType.Role2Role_KillNum);
        m_date_btns.SetActive(false); 
    }
    /// <summary>
    /// Only the rank kind needs converting to its server code; the time window's enum value is
    /// already the wire value.
    /// </summary>
    private void ChooseList(RankServerType ServerType, RankType rankType, RankTimeType rankTimeType)
    {
        int rankTypeServer = RankTypeToServer(rankType);
        ChooseList(ServerType, rankTypeServer, (int) rankTimeType);
    }
    /// <summary>
    /// My area stays hidden until data arrives. On a cache hit, the list is hidden and SetData
    /// redraws it at once; SetRankData turns scp_mianji back on. On a miss, the list stays hidden
    /// until a reply handler calls SetData.
    /// </summary>
    private void ChooseList(RankServerType ServerType, int rankType, int timeType)
    {
        m_my_area.SetActive(false);
        // The key uses the server rank code, the same code the reply handlers read from each
        // message, so a cached reply is found here on a later selection.
        int key = GetKey((int) ServerType, rankType, timeType);
        SRankList rank;
        if (_rankDic.TryGetValue(key, out rank))
        {
            _tempList = rank;
            scp_mianji.SetActive(false);
            SetData();
        }
        else
        {
            if (ServerType == RankServerType.AllServer)
            {
                CRankList req = new CRankList();
                req.rankType = rankType;
                req.timeType = timeType;
                Client2Gs.Ins.Send(req);
            }
            else if (ServerType == RankServerType.Friend)
            {
                CFriendRankList req = new CFriendRankList();
                req.rankType = rankType;
                req.timeType = timeType;
                Client2Gs.Ins.Send(req);
            }
            scp_mianji.SetActive(false);
        }
    }
    /// <summary>
    /// Panel slide positions. _start is captured at each show, and _end lies 1254 units to its
    /// left.
    /// </summary>
    private Vector3 _start;
    private Vector3 _end;
    /// <summary>
    /// Records the resting position, jumps the panel 1254 units left, then eases it back over 0.5
    /// s.
    /// </summary>
    private void ShowViewAni()
    {
        _start = m_rank.transform.localPosition;
        _end = m_rank.transform.localPosition - new Vector3(1254, 0, 0);
        m_rank.transform.localPosition = _end;
        m_rank.transform.DOLocalMove(_start, 0.5f).SetEase(Ease.OutSine);
    }

    /// <summary>
    /// Packs the three codes into one int. For example, friend scope 2, server charm code 5 and
    /// Total 4 give 200000 + 50000 + 4000 = 254000. Keys stay distinct only while rankType and
    /// timeType each stay within 0–9.
    /// </summary>
    private int GetKey(int serverType, int rankType, int timeType)
    {
        return serverType * 100000 + rankType * 10000 + timeType * 1000;
    }
    /// <summary>
    /// Cache of received lists keyed by GetKey. It is emptied in Clear.
    /// </summary>
    private readonly Dictionary<int, SRankList> _rankDic = new Dictionary<int, SRankList>();
    private readonly List<GameObject> _gos = new List<GameObject>();
    /// <summary>
    /// Kept index-parallel to _gos, so the tween at slot i belongs to the row sorted into position
    /// i.
    /// </summary>
    private readonly List<Tweener> _tweenerList = new List<Tweener>();
    /// <summary>
    /// The list currently on screen. It is read by SetPlayerData, SetRankItem and MyTopNum, so it
    /// must be set before SetData runs.
    /// </summary>
    private SRankList _tempList;
    private float _posx;
    private static int _rankTypeIndex = 0;
    /// <summary>
    /// The first four kinds are renumbered: Role2Role_OccupyLand (1) becomes 4, and
    /// Role2Robot_KillNum (4) becomes 1. Charm, Fans and Duanwei keep their values, and any other
    /// value maps to 0.
    /// </summary>
    private int RankTypeToServer(RankType rankType)
    {
        int RankType = 0;
        switch (rankType)
        {
            case RankPanel.RankType.Role2Robot_KillNum:
                RankType = 1;
                break;
            case RankPanel.RankType.Role2Robot_OccupyLand:
                RankType = 2;
                break;
            case RankPanel.RankType.Role2Role_KillNum:
                RankType = 3;
                break;
            case RankPanel.RankType.Role2Role_OccupyLand:
                RankType = 4;
                break;
            case RankPanel.RankType.Fans:
                RankType = 6;
                break;
            case RankPanel.RankType.Charm:
                RankType = 5;
                break;
            case RankPanel.RankType.Duanwei:
                RankType = 7;
                break;
        }
        return RankType;
    }
    /// <summary>
    /// A linear search by roleId gives the player's 1-based position. The fallback value is one
    /// past the cutoff, so callers treat an absent player as unranked.
    /// </summary>
    private int MyTopNum()
    {
        for (int i = 0; i < _tempList.list.Count; i++)
        {
            if (_tempList.list[i].roleInfo.roleId == RoleMgr.Ins.RoleId)
                return i + 1;
        }
        return Consts.DEFULT_RANK_NUM + 1;
    }
    /// <summary>
    /// _tweenerList is padded with nulls up to the size of _gos. Running tweens are killed without
    /// completing, so each row stays where it is before being pushed 560 units right. Each row then
    /// slides back to _posx, with later rows taking longer: row 0 takes 0.1 s and row 4 takes 0.3
    /// s.
    /// </summary>
    private void ListAnimation()
    {
        _gos.Sort(SortGameObject);
        int count = _gos.Count - _tweenerList.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                Tweener node = null;
                _tweenerList.Add(node);
            }
        }
        for (int i = 0; i < _tweenerList.Count; i++)
        {
            if (_tweenerList[i] == null) continue;
            _tweenerList[i].Kill(false);
        }
        for (int i = 0; i < _gos.Count; i++)
        {
            _gos[i].transform.localPosition += new Vector3(560, 0, 0);
            Tweener curTweener = _gos[i].transform.DOLocalMoveX(_posx, 0.1f + 0.05f * i);
            _tweenerList[i] = curTweener;
        }
    }
    /// <summary>
    /// Higher y sorts first, so the stagger runs from the top of the list down. It never returns 0;
    /// equal y values return 1.
    /// </summary>
    private int SortGameObject(GameObject go1, GameObject go2)
    {
        float y1 = go1.transform.localPosition.y;
        float y2 = go2.transform.localPosition.y;
        return y1 > y2 ? -1 : 1;
    }
    private void ChangeBtn()
    {
        m_btns_duanwei.SetActive(_btnType == BtnType.Duanwei);
        m_btns_renqi.SetActive(_btnType == BtnType.Renqi);
        m_btns_duizhan.SetActive(_btnType == BtnType.Duizhan);
    }

    /// <summary>
    /// Returns -1 to put c1 first. A higher curBetter leads; on a tie, the larger roleId leads; the
    /// same roleId compares equal.
    /// </summary>
    public int SortItem(OneRankInfo c1,OneRankInfo c2)
    {
        if (c1.curBetter == c2.curBetter)
        {
            if (c1.roleInfo.roleId == c2.roleInfo.roleId)
                return 0;
            return c1.roleInfo.roleId < c2.roleInfo.roleId? 1:-1;
        }
        return c1.curBetter> c2.curBetter? -1 : 1;
    }
}
