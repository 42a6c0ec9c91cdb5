/*
 * Shows a player's profile page with an info tab and an interests tab. onShow takes an
 * SOpenRoleSpace for the viewed player, or null to fall back to the logged-in player's data. While
 * shown, it listens for login, role space and photo upload messages. SetData uses the role id to
 * decide whether the profile is the player's own. That choice sets where interests come from:
 * local RoleMgr data or a COpenInterest request to the server. The panel forwards its init, show
 * and hide calls to both page components.
 */
using cfg;
using gs.online.msg;
using gs.rolespace.msg;
using UnityEngine;

public class InfoPanel : View
{
    private enum PageType
    {
        None,
        Info,
        Like
    }

    GameObject btn_return;
    GameObject m_btns;
    GameObject btn_index;
    GameObject btn_hobby;
    GameObject btn_game;
    GameObject btn_achieve;
    GPlayerInfoPage m_player_info_page;
    GHobbyPage m_hobby_page;


    private SOpenRoleSpace sOpenRoleSpace;
    private PageType _pageType;

    /// <summary>
    /// True when the shown profile's role id matches the logged-in role.
    /// </summary>
    public bool IsOwn = false;

    protected override void onInit()
    {
        btn_game.SetActive(false);
        btn_achieve.SetActive(false);
        UIEventListener.Get(btn_return).onClick = OnReturn;
        UIEventListener.Get(btn_index).onClick = go => { ChangePage(PageType.Info); };
        UIEventListener.Get(btn_hobby).onClick = go =>
        {
            if (IsOwn)
            {
                ChangePage(PageType.Like);
                m_hobby_page.SetData(Singleton<RoleMgr>.Ins.InterestsDic);
            }
            else
            {
                COpenInterest cOpenInterest = new COpenInterest();
                // Uses the last SOpenRoleSpace received, whether from onShow or
                // SOpenRoleSpaceHandle.
                cOpenInterest.roleId = sOpenRoleSpace.info.basicInfo.roleId;
                Client2Gs.Ins.Send(cOpenInterest);
                ChangePage(PageType.Like);
            }
        };
        m_player_info_page.onInit();
        m_hobby_page.onInit();
    }

    protected override void onShow(object param = null, string childView = null)
    {
        m_player_info_page.onShow();
        m_hobby_page.onShow();
        SLoginFinished.handler += SLoginFinishedHandle;
        SOpenRoleSpace.handler += SOpenRoleSpaceHandle;
        SUpLoadPhoto.handler += SUpLoadPhotoHandle;
        sOpenRoleSpace = param as SOpenRoleSpace;
        if (param == null)
        {
            InitData();
            return;
        }
        if (param == null)
        {
            InitData();
        }
        else
        {
            SetData(sOpenRoleSpace);
        }
    }

    public void InitData()
    {
        // Acts only when the login status is Status_account; otherwise nothing changes.
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_account)
        {
            SetData();
            ChangePage(PageType.Info);
        }
    }

    protected override void onHide(string childView = null)
    {
        m_player_info_page.onHide();
        m_hobby_page.onHide();
        SLoginFinished.handler -= SLoginFinishedHandle;
        SOpenRoleSpace.handler -= SOpenRoleSpaceHandle;
        SUpLoadPhoto.handler -= SUpLoadPhotoHandle;
        _pageType = PageType.None;
        // Puts the radio buttons back on the info tab to match the reset page type.
        btn_index.GetComponent<RadioButton>().isChecked = true;
        btn_hobby.GetComponent<RadioButton>().isChecked = false;

    }

    void SUpLoadPhotoHandle(SUpLoadPhoto s)
    {
        SetData();
    }
    void SLoginFinishedHandle(SLoginFinished s)
    {
        // Once login completes, calls RoleMgr.OpenRoleSpace with the player's own role id.
        RoleMgr.OpenRoleSpace(Singleton<RoleMgr>.Ins.RoleId);
    }

    void SOpenRoleSpaceHandle(SOpenRoleSpace s)
    {
        // Stored so the hobby button can read the viewed role id later.
        sOpenRoleSpace = s;
        SetData(s);
    }

    void SetData(SOpenRoleSpace sOpenRoleSpace)
    {
        IsOwn = sOpenRoleSpace.info.basicInfo.roleId == Singleton<RoleMgr>.Ins.RoleId;
        if (IsOwn)
        {
            InitData();
        }
        else
        {
            ChangePage(PageType.Info);
        }

        m_player_info_page.SetData(IsOwn, sOpenRoleSpace);
        m_hobby_page.SetIsOwn(IsOwn);
    }

	void ChangeInfo(GameObject go)
	{
		ViewMgr.Ins.ShowView<ChangeInfoPanel>();
	}

    private void SetData()
    {
        var headId = Singleton<RoleMgr>.Ins.HeadId;
        var myheadCfg = HeadCfg.Get(headId);
        if (myheadCfg == null)
        {
            return;
        }
        
    }

    private void OnLogin(GameObject go)
    {

        Debug.LogError("Call Login111");
        ViewMgr.Ins.ShowView<LoginTestPanel>();
    }

    private void OnReturn(GameObject go)
    {
        Hide();
    }

    private void ChangePage(PageType type)
    {
        // Skips the work when the tab is already active. onHide resets _pageType so this doesn't
        // block the first switch after the panel reopens.
        if (_pageType == type)
            return;
        _pageType = type;
        m_player_info_page.gameObject.SetActive(_pageType == PageType.Info);
        m_hobby_page.gameObject.SetActive(_pageType == PageType.Like);
    }

    protected override void Awake()
    {
        base.Awake();
        GameObjectData data = gameObject.GetComponent<GameObjectData>();
        // The indices must match the order of objects in the prefab's GameObjectData list. The two
        // pages get their components added if they are absent.
        btn_return = data.GameObjects[0];
        m_btns = data.GameObjects[1];
        btn_index = data.GameObjects[2];
        btn_hobby = data.GameObjects[3];
        btn_game = data.GameObjects[4];
        btn_achieve = data.GameObjects[5];
        m_player_info_page = AddComponentIfNotExist<GPlayerInfoPage>(data.GameObjects[6]);
        m_hobby_page = AddComponentIfNotExist<GHobbyPage>(data.GameObjects[7]);
        ViewMgr.Ins.addView(this);
    }
}
