/*
 * Lets the user pick one entry from one of four config tables (jobs, affective states,
 * constellations or sex orientations) and reports the choice back. onShow reads the caller's
 * callback, the preselected id and the table type, then SetData picks the matching list, sets the
 * title and tip text and fills the scroll panel through a per-cell callback. Clicking a cell moves
 * _currentId and refills the list in place, and confirm passes the type and id to the callback.
 * Awake binds the widget fields that every other method reads.
 */
using System;
using System.Collections.Generic;
using cfg;
using UnityEngine;

public class ChangeJobPanel : View
{
    /// <summary>
    /// Scroll list taken from scp_job in onInit; Reset and ResetNoPos are given an item count plus
    /// a callback that fills a cell for a given index.
    /// </summary>
    UIScrollPanel _uIScrollPanel;
    /// <summary>
    /// Holds a config entry id, not a list index; cells compare their entry's id with it to toggle
    /// the selection marker.
    /// </summary>
    int _currentId = 0;
    /// <summary>
    /// Selects which of the four lists, fill callbacks and label ids are used; replaced on every
    /// onShow.
    /// </summary>
    ChangeInfoPanel.InfoType _infoType;
    ChangeInfoPanel.ChangeInfoCallBack _changeInfoCallBack;

    /// <summary>
    /// All four lists are loaded once in onInit whatever type is shown, so a later onShow with
    /// another type needs no reload.
    /// </summary>
    List<JobCfg> _jobCfgList = new List<JobCfg>();
    List<SexHabbyCfg> _sexHobbyCfgList = new List<SexHabbyCfg>();
    List<ConstellationCfg> _constellationCfgList = new List<ConstellationCfg>();
    List<AffectiveStateCfg> _affectiveStateCfgList = new List<AffectiveStateCfg>();

    protected override void onInit()
    {
        _uIScrollPanel = scp_job.GetComponent<UIScrollPanel>();
        m_cell.gameObject.SetActive(false);

        _jobCfgList = JobCfg.GetAllList();
        _sexHobbyCfgList = SexHabbyCfg.GetAllList();
        _constellationCfgList = ConstellationCfg.GetAllList();
        _affectiveStateCfgList = AffectiveStateCfg.GetAllList();

        // btn_cancel goes to the reset handler, not to closing; only btn_return closes without
        // reporting a choice.
        UIEventListener.Get(btn_return).onClick = OnClickReturn;
        UIEventListener.Get(btn_cancel).onClick = OnClickResert;
        UIEventListener.Get(btn_confirm).onClick = OnClickConfrm;
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // param must be a Dictionary<string, object> with "callback", "jobId" and "type"; a null
        // param or a missing key throws, and the two values unboxed by direct cast throw on a
        // wrong type, while a wrong callback type just becomes null.
        Dictionary<string, object> dic = param as Dictionary<string, object>;

        _changeInfoCallBack = dic["callback"] as ChangeInfoPanel.ChangeInfoCallBack;
        _currentId = (int)dic["jobId"];
        _infoType = (ChangeInfoPanel.InfoType)dic["type"];
        SetData();
    }

    protected override void onHide(string childView = null)
    {
        // Empties the scroll list; the next onShow rebuilds it fully through SetData.
        _uIScrollPanel.Clear();
    }

    /// <summary>
    /// Each case pairs a string-table id for the title and the tip with a full Reset of the list; a
    /// type with no case leaves both ids at 0, so the list and labels keep their old content.
    /// </summary>
    void SetData()
    {
        int titleId = 0;
        int txtTipId = 0;
        switch (_infoType)
        {
            case ChangeInfoPanel.InfoType.Job:
                titleId = 81;
                txtTipId = 82;
                _uIScrollPanel.Reset(_jobCfgList.Count, InitJobItemCallBack);
                break;
            case ChangeInfoPanel.InfoType.AffectiveState:
                titleId = 85;
                txtTipId = 86;
                _uIScrollPanel.Reset(_affectiveStateCfgList.Count, InitStateItemCallBack);
                break;
            case ChangeInfoPanel.InfoType.Constellation:
                titleId = 79;
                txtTipId = 80;
                _uIScrollPanel.Reset(_constellationCfgList.Count, InitConstellationItemCallBack);
                break;
            case ChangeInfoPanel.InfoType.SexOrientation:
                titleId = 83;
                txtTipId = 84;
                _uIScrollPanel.Reset(_sexHobbyCfgList.Count, InitSexItemCallBack);
                break;
            default:
                break;
        }
        if (titleId != 0)
        {
            SetLabelText(txt_title, Utils.GetString(titleId));
        }

        if (txtTipId != 0)
        {
            SetLabelText(txt_tip, Utils.GetString(txtTipId));
        }
    }

    /// <summary>
    /// index is the position in the list whose count was passed to Reset, so each fill callback
    /// must stay paired with its own list or the index can run past the end.
    /// </summary>
    void InitJobItemCallBack(GameObject cell, int index)
    {
        JobCfg jobCfg = _jobCfgList[index];
        SetItemData(cell, index, jobCfg.id, jobCfg.name);
    }

    void InitSexItemCallBack(GameObject cell, int index)
    {
        SexHabbyCfg sexHobbyCfg = _sexHobbyCfgList[index];
        SetItemData(cell, index, sexHobbyCfg.id, sexHobbyCfg.name);
    }

    void InitConstellationItemCallBack(GameObject cell, int index)
    {
        ConstellationCfg constellationCfg = _constellationCfgList[index];
        SetItemData(cell, index, constellationCfg.id, constellationCfg.name);
    }

    void InitStateItemCallBack(GameObject cell, int index)
    {
        AffectiveStateCfg affectiveStateCfg = _affectiveStateCfgList[index];
        SetItemData(cell, index, affectiveStateCfg.id, affectiveStateCfg.name);
    }

    /// <summary>
    /// Shows the entry name and lights m_select only when this entry's id equals the current
    /// selection.
    /// </summary>
    void SetItemData(GameObject cell, int index, int id, string txtname)
    {
        int id2 = id;
        GJobItem data = cell.GetComponent<GJobItem>();
        SetLabelText(data.txt_name, txtname);
        data.m_select.SetActive(id == _currentId);
        // Assigning onClick replaces any handler left from the cell's earlier use, so a reused
        // cell reacts only for the entry it now shows; clicking the selected entry does nothing,
        // otherwise the selection moves and the list is refilled to move the marker.
        ClickListener.Get(cell).onClick = o =>
        {
            if (id2 == _currentId)
            {
                return;
            }
            _currentId = id2;
            ResetNoPos();
        };
    }

    /// <summary>
    /// Same dispatch as SetData but uses the scroll panel's ResetNoPos variant and leaves the title
    /// and tip alone.
    /// </summary>
    void ResetNoPos()
    {
        switch (_infoType)
        {
            case ChangeInfoPanel.InfoType.Job:
                _uIScrollPanel.ResetNoPos(_jobCfgList.Count, InitJobItemCallBack);
                break;
            case ChangeInfoPanel.InfoType.AffectiveState:
                _uIScrollPanel.ResetNoPos(_affectiveStateCfgList.Count, InitStateItemCallBack);
                break;
            case ChangeInfoPanel.InfoType.Constellation:
                _uIScrollPanel.ResetNoPos(_constellationCfgList.Count, InitConstellationItemCallBack);
                break;
            case ChangeInfoPanel.InfoType.SexOrientation:
                _uIScrollPanel.ResetNoPos(_sexHobbyCfgList.Count, InitSexItemCallBack);
                break;
            default:
                break;
        }
    }

    void OnClickReturn(GameObject go)
    {
        Hide();
    }

    /// <summary>
    /// Reports the type and the current id even if unchanged; without a callback the panel just
    /// hides.
    /// </summary>
    void OnClickConfrm(GameObject go)
    {
        if (_changeInfoCallBack != null)
        {
            _changeInfoCallBack(_infoType, _currentId);
        }
        Hide();
    }

    /// <summary>
    /// Selection goes back to id 1 and the full SetData path runs again, rewriting title and tip as
    /// well.
    /// </summary>
    void OnClickResert(GameObject go)
    {
        _currentId = 1;
        SetData();
    }

    void SetTitle()
    {
        string title = string.Empty;
        switch (_infoType)
        {
            case ChangeInfoPanel.InfoType.Job:
                break;
            case ChangeInfoPanel.InfoType.AffectiveState:
                _uIScrollPanel.ResetNoPos(_affectiveStateCfgList.Count, InitStateItemCallBack);
                break;
            case ChangeInfoPanel.InfoType.Constellation:
                _uIScrollPanel.ResetNoPos(_constellationCfgList.Count, InitConstellationItemCallBack);
                break;
            case ChangeInfoPanel.InfoType.SexOrientation:
                _uIScrollPanel.ResetNoPos(_sexHobbyCfgList.Count, InitSexItemCallBack);
                break;
            default:
                break;
        }
    }

    GameObject btn_return;
    GameObject scp_job;

    GJobItem m_cell;

    GameObject txt_title;
    GameObject txt_tip;
    GameObject btn_confirm;
    GameObject btn_cancel;

    /// <summary>
    /// Fields come from GameObjectData.GameObjects by fixed position: 0 return, 1 scroll, 2 cell, 3
    /// title, 4 tip, 5 confirm, 6 cancel, so reordering that array changes which widget each field
    /// gets.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GameObjectData uiComp = this.gameObject.GetComponent<GameObjectData>();

        this.btn_return = uiComp.GameObjects[0].gameObject;
        this.scp_job = uiComp.GameObjects[1].gameObject;
        // Ensures the cell carries GJobItem, the component SetItemData reads from each cell.
        this.m_cell = View.AddComponentIfNotExist<GJobItem>(uiComp.GameObjects[2].gameObject);
        this.txt_title = uiComp.GameObjects[3].gameObject;
        this.txt_tip = uiComp.GameObjects[4].gameObject;
        this.btn_confirm = uiComp.GameObjects[5].gameObject;
        this.btn_cancel = uiComp.GameObjects[6].gameObject;
        // Registers with ViewMgr only after every field is bound.
        ViewMgr.Ins.addView(this);
    }
}
