/*
 * Runs a modal form where a player can send a suggestion, a bug report or both to the feedback
 * server. Awake pulls the widgets from fixed slots, and onInit binds the buttons. Submitting
 * builds a form body, shows the waiting overlay and posts the body from a coroutine. The reply
 * decides between closing the panel with a confirmation and keeping it open with an error alert.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class FeedbackPanel : View
{
    private float _update01s;

    private GameObject btn_close;
    private GameObject inp_feedback;
    private GameObject inp_bug;
    private GameObject btn_submit;

    private GameObject m_wait;
    private GameObject m_wait_icon;
    private GameObject txt_wait;

    protected override void onInit()
    {
        UIEventListener.Get(btn_submit).onClick = ok;
        UIEventListener.Get(btn_close).onClick = ol;
        SetLabelText(txt_wait, Utils.GetString(197));
        m_wait.SetActive(false);
    }

    protected override void onShow(object param = null, string childView = null)
    {
        Clear();
    }

    protected override void onHide(string childView = null)
    {
    }

    void Sucess()
    {
        m_wait.SetActive(false);
        AlertBox.Show(194);
        Hide();
    }

    void Fail()
    {
        m_wait.SetActive(false);
        AlertBox.Show(196);
    }

    void OnUpload()
    {
        string feedback = GetInputText(inp_feedback);
        string bug = GetInputText(inp_bug);
        // At least one field must be filled; otherwise only an alert is shown and nothing is sent.
        if (string.IsNullOrEmpty(feedback) && string.IsNullOrEmpty(bug))
        {
            AlertBox.Show(195);
            return;
        }

        // The body is form-encoded, for example roleId=<id>&bug=<escaped text>, and each empty
        // field is left out.
        string content = "roleId=" + Singleton<RoleMgr>.Ins.RoleId;
        if (!string.IsNullOrEmpty(feedback))
        {
            content += "&feedback=" + WWW.EscapeURL(feedback);
        }
        if (!string.IsNullOrEmpty(bug))
        {
            content += "&bug=" + WWW.EscapeURL(bug);
        }
        
        m_wait.SetActive(true);
        StartCoroutine(_UpdateLoad(content, Sucess, Fail));
    }

    IEnumerator _UpdateLoad(string content, Utils.VoidDelegate callback, Utils.VoidDelegate failCallback)
    {
        // Passing a body makes WWW send a POST.
        WWW www = new WWW(GameConst.FeedbackPath, Encoding.UTF8.GetBytes(content));
        yield return www;

        if (www.error != null)
        {

            Debug.LogError("FeedBackError:" + www.error);
            failCallback();
        }
        else
        {
            string str = Encoding.UTF8.GetString(www.bytes);
            // Only a reply body of exactly SUCCESS counts; any other text, or a transport error,
            // calls the failure path, which leaves the inputs filled for another try.
            if (str.Equals("SUCCESS"))
            {
                callback();
            }
            else {
                failCallback();
            }
        }
    }

    void Clear()
    {
        SetInputText(inp_bug, string.Empty);
        SetInputText(inp_feedback, string.Empty);
    }


    void Update()
    {
        _update01s += Time.deltaTime;
        // Turns the spinner 45 degrees each time more than 0.1 s has built up; the remainder is
        // dropped, and this runs even while the overlay is hidden.
        if (_update01s > 0.1f)
        {
            m_wait_icon.transform.Rotate(new Vector3(0, 0, 45));
            _update01s = 0;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        GameObjectData data = this.gameObject.GetComponent<GameObjectData>();

        // The slots in GameObjectData must be ordered close, feedback, bug, submit, overlay,
        // spinner, wait text.
        btn_close = data.GameObjects[0].gameObject;
        inp_feedback = data.GameObjects[1].gameObject;
        inp_bug = data.GameObjects[2].gameObject;
        btn_submit = data.GameObjects[3].gameObject;

        m_wait = data.GameObjects[4].gameObject;
        m_wait_icon = data.GameObjects[5].gameObject;
        txt_wait = data.GameObjects[6].gameObject;
        ViewMgr.Ins.addView(this);
    }

    void ok(GameObject o)
    {
        OnUpload();
    }

    void ol(GameObject o)
    {
        Hide();
    }
}
