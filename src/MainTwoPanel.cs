/*
 * Runs the main menu view. Awake pulls its widgets by fixed index from a GameObjectData component
 * and registers the view with ViewMgr. onInit wires the head, limited-match and settings buttons.
 * onShow subscribes to role, login, profile-change, log-off and new-fans events, and most of them
 * lead into SetData, which reads login status and RoleMgr afresh on every call. onHide removes the
 * same subscriptions; because each is added with +=, a show without a matching hide would make
 * handlers run more than once. Actions that need a login either open LoginTestPanel with an alert
 * or send a request to the server.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using cfg;
using gs.battle.msg;
using gs.role.msg;
using gs.online.msg;
using Object = UnityEngine.Object;

public class MainTwoPanel : View
{


    GameObject m_addLeft;
    GameObject btn_setting;
    GameObject txt_role_name;
    GameObject m_herd_icon;
    GameObject btn_head_icon;
    GameObject btn_limit;
    GameObject btn_forever;

    /// <summary>
    /// AddBtns and AddBtnsSartPos are parallel lists: entry i of one belongs to entry i of the
    /// other, and OnClickAdd relies on that to send each button back to its own spot.
    /// </summary>
    List<GameObject> AddBtns = new List<GameObject>();
    List<Vector3> AddBtnsSartPos = new List<Vector3>();

    /// <summary>
    /// True while the grouped buttons are spread out; OnClickAdd flips it on every click.
    /// </summary>
    bool isshow = true;

    public MainTwoPanel()
    {
    }

    /// <summary>
    /// Uses the button fields that Awake fills, so Awake must have run first.
    /// </summary>
    protected override void onInit()
    {
        UIEventListener.Get(btn_head_icon).onClick = OnClickHeadIcon;
        UIEventListener.Get(btn_limit).onClick = OnClickStartLimitGame;
        UIEventListener.Get(btn_setting).onClick = OnClickSetting;

        // Only the settings button joins the group, and its position at this moment becomes the
        // spot it returns to when the group expands.
        AddBtn(btn_setting);
    }
    void AddBtn(GameObject go)
    {
        AddBtns.Add(go);
        // The position is read only once, so later layout changes are not reflected in the stored
        // start position.
        Vector3 pos = go.transform.localPosition;
        AddBtnsSartPos.Add(pos);
    }
    protected override void onShow(object param = null, string childView = null)
    {
        // Every += here has a matching -= in onHide, and a new subscription needs both.
        SRoleInfo.handler += SRoleInfoHandle;
        SLoginFinished.handler += SLoginFinishedHandle;
        gs.rolespace.msg.SChangeInfo.handler += SChangeInfoHandle;
        SettingEvent.OnLogOff += OnDisconnected;
        FriendsEvent.newfanslistChangeHandle += FriendRed;

        SetData();
        // Seeds the fan badge with the current count, because the subscription above only reacts
        // to later changes.
        FriendRed(Singleton<FriendsMgr>.Ins.GetNewFansCount());
        SingletonMono<AudioManager>.Ins.PlayMusicBg("youxiwaibgm");
        if (PlayerPrefsData.NeedOpenNewPlayerBoot)
            ViewMgr.Ins.ShowTopView<NewPlayerBootPanel>(null);
    }

    void SLoginFinishedHandle(SLoginFinished s)
    {
        SetData();
    }

    void SChangeInfoHandle(gs.rolespace.msg.SChangeInfo s)
    {
        SetData();
    }


    protected override void onHide(string childView = null)
    {
        SRoleInfo.handler -= SRoleInfoHandle;
        SLoginFinished.handler-= SLoginFinishedHandle;
        SettingEvent.OnLogOff -= OnDisconnected;
        gs.rolespace.msg.SChangeInfo.handler -= SChangeInfoHandle;
        FriendsEvent.newfanslistChangeHandle -= FriendRed;
    }

    /// <summary>
    /// The id from the log-off event is not used; the refresh switches the name label to its
    /// logged-off text.
    /// </summary>
    void OnDisconnected(long id)
    {
        SetData();
        FriendRed(Singleton<FriendsMgr>.Ins.GetNewFansCount());//刷新关注的新粉丝数量
    }

    void SRoleInfoHandle(SRoleInfo s)
    {
        SetData();
    }

    void SetData()
    {
        // Only Status_off shows table string 23; any other status shows RoleMgr.RoleName.
        SetLabelText(txt_role_name, LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_off
                ? Utils.GetString(23)
                : Singleton<RoleMgr>.Ins.RoleName);

        HeadCfg currHead = HeadCfg.Get(Singleton<RoleMgr>.Ins.HeadId);
        // With an unknown HeadId the avatar keeps its previous sprite, while the name has already
        // been updated.
        if (currHead == null)
        {
            return;
        }
        SetHeadSprite(m_herd_icon, currHead.resPath);
    }

    void OnClickHeadIcon(GameObject go)
    {
        // Only Status_account opens the profile, and every other status goes to login. The match
        // and rank buttons instead block only Status_off.
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_account)
        {
            RoleMgr.OpenRoleSpace(Singleton<RoleMgr>.Ins.RoleId);
        }
        else
        {
            ViewMgr.Ins.ShowView<LoginTestPanel>();
        }
    }

    void OnClickRank(GameObject go)
    {
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_off)
        {
            ViewMgr.Ins.ShowView<LoginTestPanel>();
            AlertBox.Show(22);
        }
        else
        {
            ViewMgr.Ins.ShowView<RankPanel>();
        }
    }

    void OnClickChangeName(GameObject go)
    {
        int familyCount = FamilyName.GetAllList().Count;
        int givenCount = GivenName.GetAllList().Count;

        int familyIndex = Random.Range(0, familyCount);
        int givenIndex = Random.Range(0, givenCount);

        FamilyName familyCfg = FamilyName.Get(familyIndex);
        GivenName givenCfg = GivenName.Get(givenIndex);

        string newName = familyCfg.familyName + givenCfg.givenName;
    }

    void OnClickStartLimitGame(GameObject go)
    {
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_off)
        {
            ViewMgr.Ins.ShowView<LoginTestPanel>();
            AlertBox.Show(22);
        }
        else
        {
            // Only the request with battleType 1 is sent; nothing is started locally here.
            CClickBattle msg = new CClickBattle();
            msg.battleType = 1;
            Client2Gs.Ins.Send(msg);
        }
    }

    void OnClickShop(GameObject go)
    {
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_account)
        {
            ViewMgr.Ins.ShowView<ShopPanel>(null, true);
        }
        else
        {
            ViewMgr.Ins.ShowView<LoginTestPanel>();
            AlertBox.Show(22);
        }
    }

    /// <summary>
    /// Collapsing moves every grouped button onto the clicked button over 0.2s, hides each one as
    /// its move ends, and turns the clicked button back to 0°. Expanding shows the buttons first so
    /// their move is visible, slides them back to their start positions over 0.3s, and turns the
    /// clicked button to 45°.
    /// </summary>
    void OnClickAdd(GameObject go)
    {
        if (isshow)
        {
            for (int i = 0; i < AddBtns.Count; i++)
            {
                // Each callback captures its own copy of the index; the shared loop variable would
                // already equal AddBtns.Count when the callbacks run.
                int temp = i;
                AddBtns[temp].transform.DOLocalMove(go.transform.localPosition, 0.2f).OnComplete(delegate ()
                {
                    AddBtns[temp].SetActive(false);
                });
            }
            go.transform.DOLocalRotate(Vector3.zero, 0.2f).OnComplete(
                delegate ()
                {
                });
        }
        else
        {
            for (int i = 0; i < AddBtns.Count; i++)
            {
                int temp = i;
                AddBtns[temp].SetActive(true);
                AddBtns[temp].transform.DOLocalMove(AddBtnsSartPos[temp], 0.3f).OnComplete(delegate ()
                {
                });
            }
            go.transform.DOLocalRotate(new Vector3(0, 0, 45), 0.2f).OnComplete(
                delegate ()
                {
                });
        }

        // The flag flips as soon as the tweens start, not when they finish.
        isshow = !isshow;
    }

    void AnimationExit(GameObject down)
    {
        // The target is this panel's own localPosition, not the clicked button's.
        Vector3 pos = transform.localPosition;
        down.transform.DOLocalMove(pos, 0.1f).OnComplete(delegate ()
        {
            down.SetActive(false);
        });
    }


    void OnClickSetting(GameObject go)
    {
        ViewMgr.Ins.ShowView<SettingTwoPanel>();
    }

    void OnClickGM(GameObject go)
    {
        ViewMgr.Ins.ShowTopView<GMPanel>(null);
    }

    void OnClickFriendList(GameObject go)
    {
        ViewMgr.Ins.ShowView<FriendListPanel>();
    }

    void OnClickFriendFind(GameObject go)
    {
        ViewMgr.Ins.ShowView<FriendSearchPanel>(null, true);
    }

    void OnClickCommunity(GameObject go)
    {
        AlertBox.Show(68);
        ViewMgr.Ins.ShowView<LoginTestPanel>();
    }

    void OnClickBattleOne(GameObject go)
    {
        AlertBox.Show(68);
    }

    void OnClickBattleTeam(GameObject go)
    {
        AlertBox.Show(68);
    }

    void OnClickLimitForever(GameObject go)
    {
        // Starts a local RobotXianshi battle directly, with no login check and no server message.
        Singleton<Battle>.Ins.Start(Battle.Mode.RobotXianshi);
    }

    void OnClickHelp(GameObject go)
    {
        AlertBox.Show(68);
    }

    void OnClickInvite(GameObject go)
    {
        AlertBox.Show(68);
    }
    void FriendRed(int redNum)
    {
    }
    protected override void Awake()
    {
        base.Awake();
        // Indices 0–6 must match the order of the GameObjectData list on the prefab; reordering
        // that list swaps the widgets these fields point to.
        GameObjectData data = gameObject.GetComponent<GameObjectData>();
        m_addLeft = data.GameObjects[0].gameObject;
        btn_setting = data.GameObjects[1].gameObject;
        txt_role_name = data.GameObjects[2].gameObject;
        m_herd_icon = data.GameObjects[3].gameObject;
        btn_head_icon = data.GameObjects[4].gameObject;
        btn_limit = data.GameObjects[5].gameObject;
        btn_forever = data.GameObjects[6].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
