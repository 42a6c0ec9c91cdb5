/*
 * Provides a Unity filter panel for a nearby-role search that remembers the player's last choices.
 * Awake binds every widget by index from the GameObjectData list and registers the view with
 * ViewMgr, and onInit then reads the saved PlayerPrefsData filters to switch on the matching
 * toggle in each of four categories: affection, age, sex and online time. onShow stores the
 * CFindNearRole message it is given. Pressing confirm reads the chosen toggle from each category's
 * ToggleGroup, saves the choices, writes them into that message, sends it through Client2Gs and
 * hides the panel. The panel must therefore be shown with a CFindNearRole param before confirm is
 * pressed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FriendFiltratePanel : View
{
    /// <summary>
    /// Set by onShow, then filled in and sent on every confirm, so fields from an earlier search
    /// stay on it until overwritten.
    /// </summary>
    gs.gps.msg.CFindNearRole m_search_msg = null;
    GameObject btn_close = null;
    GameObject btn_confirm = null;

    /// <summary>
    /// Compared by reference with the toggle chosen in m_ages's group to decide which age bucket
    /// was picked.
    /// </summary>
    GameObject ckb_age_less_20 = null;
    GameObject ckb_age_20_30 = null;
    GameObject ckb_age_30_40 = null;
    GameObject ckb_age_unlimited = null;

    GameObject ckb_sex_female = null;
    GameObject ckb_sex_male = null;
    GameObject ckb_sex_unlimited = null;

    GameObject ckb_time_30 = null;
    GameObject ckb_time_1_hour = null;
    GameObject ckb_time_2_days = null;
    GameObject ckb_time_unlimited = null;

    GameObject ckb_affection_single = null;
    GameObject ckb_affection_find_friends = null;
    GameObject ckb_affection_secret = null;
    GameObject ckb_affection_unlimited = null;

    /// <summary>
    /// Containers whose ToggleGroup components are queried on confirm, one for each filter
    /// category.
    /// </summary>
    GameObject m_affection = null;
    GameObject m_ages = null;
    GameObject m_sex = null;
    GameObject m_lastestontime = null;

    /// <summary>
    /// Uses fields filled in Awake, so Awake must run first; for each category, only the toggle
    /// equal to the saved enum is turned on. For example, a saved age_20_30 turns on ckb_age_20_30
    /// and turns off the other three age toggles.
    /// </summary>
    protected override void onInit()
    {        
        UIEventListener.Get(btn_confirm).onClick = OnSearchNearbyRole;
        UIEventListener.Get(btn_close).onClick = OnClose;
        PlayerPrefsData.NearbyRoleFilterAffection filter_affection = PlayerPrefsData.nNearbyFilterAffection;
        Toggle tggle_affection = ckb_affection_single.GetComponent<Toggle>();        
        tggle_affection.isOn = (filter_affection == PlayerPrefsData.NearbyRoleFilterAffection.affection_single);
        tggle_affection = ckb_affection_find_friends.GetComponent<Toggle>();
        tggle_affection.isOn = (filter_affection == PlayerPrefsData.NearbyRoleFilterAffection.affection_find_friends);
        tggle_affection = ckb_affection_secret.GetComponent<Toggle>();
        tggle_affection.isOn = (filter_affection == PlayerPrefsData.NearbyRoleFilterAffection.affection_secret);
        tggle_affection = ckb_affection_unlimited.GetComponent<Toggle>();
        tggle_affection.isOn = (filter_affection == PlayerPrefsData.NearbyRoleFilterAffection.affection_unlimited);

        PlayerPrefsData.NearbyRoleFilterAge filter_age = PlayerPrefsData.nNearbyFilterAge;
        Toggle tggle_age = ckb_age_less_20.GetComponent<Toggle>();
        tggle_age.isOn = (PlayerPrefsData.NearbyRoleFilterAge.age_less_20 == filter_age);
        tggle_age = ckb_age_20_30.GetComponent<Toggle>();
        tggle_age.isOn = (PlayerPrefsData.NearbyRoleFilterAge.age_20_30 == filter_age);
        tggle_age = ckb_age_30_40.GetComponent<Toggle>();
        tggle_age.isOn = (PlayerPrefsData.NearbyRoleFilterAge.age_30_40 == filter_age);
        tggle_age = ckb_age_unlimited.GetComponent<Toggle>();
        tggle_age.isOn = (PlayerPrefsData.NearbyRoleFilterAge.age_unlimited == filter_age);

        PlayerPrefsData.NearbyRoleFilterSex filter_sex = PlayerPrefsData.nNearbyFilterSex;
        Toggle tggle_sex = ckb_sex_female.GetComponent<Toggle>();
        tggle_sex.isOn = (PlayerPrefsData.NearbyRoleFilterSex.sex_female == filter_sex);
        tggle_sex = ckb_sex_male.GetComponent<Toggle>();
        tggle_sex.isOn = (PlayerPrefsData.NearbyRoleFilterSex.sex_male == filter_sex);
        tggle_sex = ckb_sex_unlimited.GetComponent<Toggle>();
        tggle_sex.isOn = (PlayerPrefsData.NearbyRoleFilterSex.sex_unlimited == filter_sex);

        PlayerPrefsData.NearbyRoleFilterOnTime filter_ontime = PlayerPrefsData.nNearbyFilterOntime;
        Toggle tggle_ontime = ckb_time_30.GetComponent<Toggle>();
        tggle_ontime.isOn = (PlayerPrefsData.NearbyRoleFilterOnTime.ontime_30 == filter_ontime);
        tggle_ontime = ckb_time_1_hour.GetComponent<Toggle>();
        tggle_ontime.isOn = (PlayerPrefsData.NearbyRoleFilterOnTime.ontime_1_hour == filter_ontime);
        tggle_ontime = ckb_time_2_days.GetComponent<Toggle>();
        tggle_ontime.isOn = (PlayerPrefsData.NearbyRoleFilterOnTime.ontime_2_days == filter_ontime);
        tggle_ontime = ckb_time_unlimited.GetComponent<Toggle>();
        tggle_ontime.isOn = (PlayerPrefsData.NearbyRoleFilterOnTime.ontime_unlimited == filter_ontime);
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // The 'as' cast leaves m_search_msg null if param is missing or of another type.
        m_search_msg = param as gs.gps.msg.CFindNearRole;
    }
    void OnSearchNearbyRole(GameObject go)
    {
        // Listeners are told to clear the current nearby list before the new request goes out; the
        // null check skips this when no one has subscribed.
        if (FriendsEvent.resetNearByList != null)
        {
            FriendsEvent.resetNearByList();
        }
        ToggleGroup toggleGroup = m_affection.GetComponent<ToggleGroup>();
        GameObject selectTggle = GetToggleGroupSelectToggle(toggleGroup);
        // Stays unlimited both when the unlimited toggle is chosen and when the group has no
        // toggle on, because the helper then returns null.
        PlayerPrefsData.NearbyRoleFilterAffection filterAffection = PlayerPrefsData.NearbyRoleFilterAffection.affection_unlimited;
        if (selectTggle == ckb_affection_single)
        {
            filterAffection = PlayerPrefsData.NearbyRoleFilterAffection.affection_single;
        }
        else if (selectTggle == ckb_affection_find_friends)
        {
            filterAffection = PlayerPrefsData.NearbyRoleFilterAffection.affection_find_friends;
        }
        else if (selectTggle == ckb_affection_secret)
        {
            filterAffection = PlayerPrefsData.NearbyRoleFilterAffection.affection_secret;
        }
        PlayerPrefsData.nNearbyFilterAffection = filterAffection;
        // The enum's underlying integer is what goes to the server, so renumbering
        // NearbyRoleFilterAffection changes the request.
        m_search_msg.affective_state = (int)filterAffection;

        PlayerPrefsData.NearbyRoleFilterAge filterAge = PlayerPrefsData.NearbyRoleFilterAge.age_unlimited;
        toggleGroup = m_ages.GetComponent<ToggleGroup>();
        selectTggle = GetToggleGroupSelectToggle(toggleGroup);
        // Each bucket sets both bounds: less_20 gives 0 and 20, 20_30 gives 21 and 30, and 30_40
        // gives 31 and 40.
        if (selectTggle == ckb_age_less_20)
        {
            filterAge = PlayerPrefsData.NearbyRoleFilterAge.age_less_20;
            m_search_msg.minAge = 0;
            m_search_msg.maxAge = 20;
        }
        else if (selectTggle == ckb_age_20_30)
        {
            filterAge = PlayerPrefsData.NearbyRoleFilterAge.age_20_30;
            m_search_msg.minAge = 21;
            m_search_msg.maxAge = 30;
        }
        else if (selectTggle == ckb_age_30_40)
        {
            filterAge = PlayerPrefsData.NearbyRoleFilterAge.age_30_40;
            m_search_msg.minAge = 31;
            m_search_msg.maxAge = 40;
        }
        else
        {
            // Both bounds are -1 whenever none of the three age buckets matched.
            m_search_msg.minAge = -1;
            m_search_msg.maxAge = -1;
        }
        PlayerPrefsData.nNearbyFilterAge = filterAge;

        PlayerPrefsData.NearbyRoleFilterSex filterSex = PlayerPrefsData.NearbyRoleFilterSex.sex_unlimited;
        toggleGroup = m_sex.GetComponent<ToggleGroup>();
        selectTggle = GetToggleGroupSelectToggle(toggleGroup);
        if (selectTggle == ckb_sex_female)
        {
            filterSex = PlayerPrefsData.NearbyRoleFilterSex.sex_female;
        }
        else if (selectTggle == ckb_sex_male)
        {
            filterSex = PlayerPrefsData.NearbyRoleFilterSex.sex_male;
        }
        PlayerPrefsData.nNearbyFilterSex = filterSex;
        // As with affection, the sex enum's integer value is sent directly.
        m_search_msg.sex = (int)filterSex;

        PlayerPrefsData.NearbyRoleFilterOnTime filterOntime = PlayerPrefsData.NearbyRoleFilterOnTime.ontime_unlimited;
        toggleGroup = m_lastestontime.GetComponent<ToggleGroup>();
        selectTggle = GetToggleGroupSelectToggle(toggleGroup);
        if (selectTggle == ckb_time_30)
        {
            filterOntime = PlayerPrefsData.NearbyRoleFilterOnTime.ontime_30;
            // The values are in minutes: 30, then 60 for one hour, and 2880 = 48 × 60 for two
            // days.
            m_search_msg.onlineTime = 30;
        }
        else if (selectTggle == ckb_time_1_hour)
        {
            filterOntime = PlayerPrefsData.NearbyRoleFilterOnTime.ontime_1_hour;
            m_search_msg.onlineTime = 60;
        }
        else if (selectTggle == ckb_time_2_days)
        {
            filterOntime = PlayerPrefsData.NearbyRoleFilterOnTime.ontime_2_days;
            m_search_msg.onlineTime = 2880; ;
        }
        else
        {
            // Sent as -1 when neither a time limit nor any toggle in the group was chosen.
            m_search_msg.onlineTime = -1;
        }
        PlayerPrefsData.nNearbyFilterOntime = filterOntime;
        // Runs once, after all four preferences are assigned, so that every choice is written
        // together.
        PlayerPrefsData.Save();

        // Resets to 0 on each search, so a request reused from earlier paging starts from the
        // first result again.
        m_search_msg.startPoint = 0;
        Client2Gs.Ins.Send(m_search_msg);

        Hide();
    }

    /// <summary>
    /// Returns the GameObject of the first toggle that is on among the group's active toggles, or
    /// null when none is on; callers map null to the unlimited option.
    /// </summary>
    GameObject GetToggleGroupSelectToggle(ToggleGroup toggleGroup)
    {
        foreach (Toggle t in toggleGroup.ActiveToggles())
        {
            if (t.isOn)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// The indices must match the order of the GameObjectData list on this object: 0–1 are the
    /// buttons, 2–5 age, 6–8 sex, 9–12 time, 13–16 affection, and 17–20 the group containers.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GameObjectData data = this.gameObject.GetComponent<GameObjectData>();
        btn_close = data.GameObjects[0].gameObject;
        btn_confirm = data.GameObjects[1].gameObject;

        ckb_age_less_20 = data.GameObjects[2].gameObject;
        ckb_age_20_30 = data.GameObjects[3].gameObject;
        ckb_age_30_40 = data.GameObjects[4].gameObject;
        ckb_age_unlimited = data.GameObjects[5].gameObject;

        ckb_sex_female = data.GameObjects[6].gameObject;
        ckb_sex_male = data.GameObjects[7].gameObject;
        ckb_sex_unlimited = data.GameObjects[8].gameObject;

        ckb_time_30 = data.GameObjects[9].gameObject;
        ckb_time_1_hour = data.GameObjects[10].gameObject;
        ckb_time_2_days = data.GameObjects[11].gameObject;
        ckb_time_unlimited = data.GameObjects[12].gameObject;

        ckb_affection_single = data.GameObjects[13].gameObject;
        ckb_affection_find_friends = data.GameObjects[14].gameObject;
        ckb_affection_secret = data.GameObjects[15].gameObject;
        ckb_affection_unlimited = data.GameObjects[16].gameObject;

        m_affection = data.GameObjects[17].gameObject;
        m_ages = data.GameObjects[18].gameObject;
        m_sex = data.GameObjects[19].gameObject;
        m_lastestontime = data.GameObjects[20].gameObject;

        // Registration happens only after every widget field is bound.
        ViewMgr.Ins.addView(this);
    }

    /// <summary>
    /// Hides the panel without saving preferences or sending a request.
    /// </summary>
    private void OnClose(GameObject o)
    {
        Hide();
    }
}
