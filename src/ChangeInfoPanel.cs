/*
 * A form for editing the player's own profile: name, sex, age, region, sexual orientation,
 * constellation, affective state and job, plus an entry to the avatar panel. onShow takes a
 * RoleSpaceInfo, subscribes to SChangeHead and SChangeInfo, and fills the widgets; onHide
 * unsubscribes. Picker panels are opened with a parameter dictionary holding the current value and
 * a cached callback, and the callback writes the chosen value back into this panel's fields.
 * Pressing the close button submits everything as one CChangeInfo message before hiding.
 */
using gs.rolespace.msg;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 修改用户信息
/// </summary>
public class ChangeInfoPanel : View
{
    /// <summary>
    /// Tells SetJob and ChangeJobPanel which of the four picker fields a chosen id belongs to.
    /// </summary>
    public enum InfoType
    {
        SexOrientation = 0,
        Constellation,
        AffectiveState,
        Job
    }

    /// <summary>
    /// Callback shapes handed to RegionPanel and ChangeJobPanel.
    /// </summary>
    public delegate void CallBack(Area area);
    public delegate void ChangeInfoCallBack(InfoType type, int jobid);


    private GameObject m_head;
    private GameObject inp_name;
    private GameObject inp_age;
    private GameObject m_male;
    private GameObject m_female;
    private GameObject btn_close;
    private GameObject m_head_frame;
    private GameObject txt_region;
    private GameObject btn_region;
    private GameObject m_hobby;
    private GameObject m_state;
    private GameObject m_Constellation;
    private GameObject txt_job;
    private GameObject btn_change;
    private GameObject txt_sex_hobby;
    private GameObject txt_state;
    private GameObject txt_constellation;
    private GameObject btn_change_head;
    private RoleSpaceInfo _roleSpaceInfo;
    /// <summary>
    /// The region currently chosen. SetAreaInfo replaces it, and ChangeInfo sends it as it is.
    /// </summary>
    private Area area = new Area();
    /// <summary>
    /// Ids chosen in the pickers. SetInfo seeds them, and ChangeInfo and the picker openers read
    /// them back.
    /// </summary>
    private int _jobId;            //职位
    private int _sexHobby;          //性取向
    private int _constellionjobId; //星座
    private int _stateId;          //情感状态
    private CallBack _callBack;
    private ChangeInfoCallBack _jobCallBack;

    protected override void onInit()
    {
        UIEventListener.Get(btn_close).onClick = ChangeInfo;
        UIEventListener.Get(btn_region).onClick = OnShowRegion;
        UIEventListener.Get(btn_change).onClick = OnShowJob;
        UIEventListener.Get(m_Constellation).onClick = OnShowConstellion;
        UIEventListener.Get(m_hobby).onClick = OnShowSexHobby;
        UIEventListener.Get(m_state).onClick = OnShowState;
        UIEventListener.Get(btn_change_head).onClick = OnClickChangeHead;
        // The delegates are created once, so each picker receives the same instances.
        _callBack = SetAreaInfo;
        _jobCallBack = SetJob;
    }

    protected override void onShow(object param = null, string childView = null)
    {
        _roleSpaceInfo = param as RoleSpaceInfo;
        // These subscriptions last only while the panel is shown and are removed in onHide;
        // otherwise a reused panel would handle each reply more than once.
        SChangeHead.handler += SChangeHeadHandle;
        SChangeInfo.handler += SChangeInfoHandle;
        SetData();
    }

    protected override void onHide(string childView = null)
    {
        SChangeHead.handler -= SChangeHeadHandle;
        SChangeInfo.handler -= SChangeInfoHandle;
    }

    /// <summary>
    /// 设置玩家数据
    /// </summary>
    private void SetData()
    {
        SetHead();
        SetAreaInfo(_roleSpaceInfo.area);
        SetInfo();
    }

    /// <summary>
    /// Redraws the head when the server confirms a head change, such as one sent from
    /// ChangeHeadPanel.
    /// </summary>
    private void SChangeHeadHandle(SChangeHead s)
    {
        SetHead();
    }

    private void SChangeInfoHandle(SChangeInfo s)
    {
    }

    /// <summary>
    /// 改变用户信息
    /// </summary>
    /// <param name="go"></param>
    private void ChangeInfo(GameObject go)
    {
        // The trimmed name is used only to reject blank input with alert 3; the name that is sent
        // is read again without trimming.
        String roleName = GetInputText(inp_name).Trim();
        if (string.IsNullOrEmpty(roleName))
        {
            AlertBox.Show(3);
            return;
        }

        CChangeInfo cChangeInfo = new CChangeInfo();
        cChangeInfo.name = GetInputText(inp_name);
        // Sex is 1 when the male checkbox is on and 2 otherwise.
        cChangeInfo.sex = IsCheckboxChecked(m_male) ? 1 : 2;
        int age;
        // Age falls back to the value shown when the panel opened if the text does not parse, and
        // a negative entry is flipped, so "-25" is sent as 25.
        if (!int.TryParse(GetInputText(inp_age), out age)) age = _roleSpaceInfo.age;
        cChangeInfo.age = age < 0 ? -age : age;
        cChangeInfo.area = area;
        cChangeInfo.habby = _sexHobby;
        cChangeInfo.affective_state = _stateId;
        cChangeInfo.constellation = _constellionjobId;
        cChangeInfo.job = _jobId;
        Client2Gs.Ins.Send(cChangeInfo);
        Hide();
    }

    private void SetHead()
    {
        RoleMgr.SetOwnHead(m_head);
        SetHeadFrameSprite(m_head_frame, Singleton<RoleMgr>.Ins.HeadFrameId);
    }

    /// <summary>
    /// 设置地区
    /// </summary>
    private void SetAreaInfo(Area area)
    {
        this.area = area;
        // An empty province clears the label. Otherwise the three parts are joined with no
        // separator.
        if (string.IsNullOrEmpty(area.province))
        {
            SetLabelText(txt_region,string.Empty);
            return;
        }
        SetLabelText(txt_region, area.province + area.city + area.county);
    }

    /// <summary>
    /// 设置Job
    /// </summary>
    private void SetJob(InfoType type, int jobid)
    {
        // Handles all four pickers. The id is stored before its config lookup, so an unknown id is
        // still sent while the label keeps its old text.
        switch (type)
        {
            case InfoType.Job:
                {
                    _jobId = jobid;
                    cfg.JobCfg jobCfg = cfg.JobCfg.Get(jobid);
                    if (jobCfg == null) { return; }
                    SetLabelText(txt_job, jobCfg.name);
                }
                break;
            case InfoType.AffectiveState:
                {
                    _stateId = jobid;
                    cfg.AffectiveStateCfg affectiveCfg = cfg.AffectiveStateCfg.Get(jobid);
                    if (affectiveCfg == null) { return; }
                    SetLabelText(txt_state, affectiveCfg.name);
                }
                break;
            case InfoType.Constellation:
                {
                    _constellionjobId = jobid;
                    cfg.ConstellationCfg constellationCfg = cfg.ConstellationCfg.Get(jobid);
                    if (constellationCfg == null) { return; }
                    SetLabelText(txt_constellation, constellationCfg.name);
                }
                break;
            case InfoType.SexOrientation:
                {
                    _sexHobby = jobid;
                    cfg.SexHabbyCfg sexHabbyCfg = cfg.SexHabbyCfg.Get(jobid);
                    if (sexHabbyCfg == null) { return; }
                    SetLabelText(txt_sex_hobby, sexHabbyCfg.name);
                }
                break;
        }
    }

    /// <summary>
    /// 把用户信息放入列表中显示
    /// </summary>
    private void SetInfo()
    {
        SetInput(inp_name, Singleton<RoleMgr>.Ins.RoleName);//名字
        // This first call is overridden by the branch below, which sets both checkboxes so exactly
        // one of them is on.
        SetCheckbox(m_male, Singleton<RoleMgr>.Ins.Gender == 1);//性别
        if (Singleton<RoleMgr>.Ins.Gender == 1)
        {
            SetCheckbox(m_male, true);
            SetCheckbox(m_female, false);
        }
        else 
        {
            SetCheckbox(m_male, false);
            SetCheckbox(m_female, true);
        }
        SetInput(inp_age, _roleSpaceInfo.age.ToString());//年龄
        SetAreaInfo(_roleSpaceInfo.area);
        // Orientation, constellation and affective state default to id 1 when the stored value is
        // below 1, so 0 becomes 1. Job is passed unchanged, so a job id with no config leaves its
        // label as it was.
        SetJob(InfoType.SexOrientation, _roleSpaceInfo.habby < 1 ? 1: _roleSpaceInfo.habby);
        SetJob(InfoType.Constellation, _roleSpaceInfo.constellation < 1 ? 1 : _roleSpaceInfo.constellation);
        SetJob(InfoType.AffectiveState, _roleSpaceInfo.affective_state < 1 ? 1 : _roleSpaceInfo.affective_state);
        SetJob(InfoType.Job, _roleSpaceInfo.job);
    }

    /// <summary>
    /// 选择地区
    /// </summary>
    private void OnShowRegion(GameObject go)
    {
        // RegionPanel receives the current area and SetAreaInfo as its callback, under the keys
        // Area and callback.
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("Area", area);
        param.Add("callback", _callBack);
        ViewMgr.Ins.ShowView<RegionPanel>(param);
    }

    /// <summary>
    /// 选择改变职业等
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id"></param>
	private void OnShowChangePanel(InfoType type,int id)
    {
        // ChangeJobPanel gets the current id, the SetJob callback and the type. The type comes
        // back through the callback so that SetJob can route the result.
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("jobId", id);
        param.Add("callback", _jobCallBack);
        param.Add("type", type);
        ViewMgr.Ins.ShowView<ChangeJobPanel>(param);
    }

    /// <summary>
    /// 选择工作
    /// </summary>
    /// <param name="go"></param>
    private void OnShowJob(GameObject go)
    {
        OnShowChangePanel(InfoType.Job, _jobId);
    }

    /// <summary>
    /// 选择星座
    /// </summary>
    /// <param name="go"></param>
    private void OnShowConstellion(GameObject go)
    {
        OnShowChangePanel(InfoType.Constellation, _constellionjobId);
    }

    /// <summary>
    /// 选择情感状态
    /// </summary>
    /// <param name="go"></param>
    private void OnShowState(GameObject go)
    {
        OnShowChangePanel(InfoType.AffectiveState, _stateId);
    }

    /// <summary>
    /// 选择性取向
    /// </summary>
    /// <param name="go"></param>
    private void OnShowSexHobby(GameObject go)
    {
        OnShowChangePanel(InfoType.SexOrientation, _sexHobby);
    }

    /// <summary>
    /// 改变头像
    /// </summary>
    /// <param name="go"></param>
    private void OnClickChangeHead(GameObject go)
    {
        // Opens the avatar picker without parameters; its result comes back through
        // SChangeHeadHandle.
        ViewMgr.Ins.ShowView<ChangeHeadPanel>();
    }
    protected override void Awake()
    {
        base.Awake();
        // Widgets are bound by index from the prefab's GameObjectData list, so this order must
        // match the prefab.
        GameObjectData data = gameObject.GetComponent<GameObjectData>();
        m_head = data.GameObjects[0].gameObject;
        inp_name = data.GameObjects[1].gameObject;
        inp_age = data.GameObjects[2].gameObject;
        m_male = data.GameObjects[3].gameObject;
        m_female = data.GameObjects[4].gameObject;
        btn_close = data.GameObjects[5].gameObject;
        m_head_frame = data.GameObjects[6].gameObject;
        txt_region = data.GameObjects[7].gameObject;
        btn_region = data.GameObjects[8].gameObject;
        m_hobby = data.GameObjects[9].gameObject;
        m_state = data.GameObjects[10].gameObject;
        m_Constellation = data.GameObjects[11].gameObject;
        txt_job = data.GameObjects[12].gameObject;
        btn_change = data.GameObjects[13].gameObject;
        txt_sex_hobby = data.GameObjects[14].gameObject;
        txt_state = data.GameObjects[15].gameObject;
        txt_constellation = data.GameObjects[16].gameObject;
        btn_change_head = data.GameObjects[17].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
