/*
 * A message box above every screen. Show asks a question with OK and Cancel; ShowConfirm tells
 * something with OK alone. Either button hides the box and then runs its callback. The box is one
 * screen, so a new message replaces the one on show.
 */
using UnityEngine;

public class MessageBoxPanel : View
{
    private class Message
    {
        public string text;
        public Utils.VoidDelegate onOk;
        public Utils.VoidDelegate onCancel;
        public bool hasCancel;
    }

    private GameObject txt_content;
    private GameObject btn_ok;
    private GameObject btn_cancel;
    private Message _message;

    public static void Show(int stringId, Utils.VoidDelegate onOk, Utils.VoidDelegate onCancel = null)
    {
        Show(Utils.GetString(stringId), onOk, onCancel);
    }

    public static void Show(string text, Utils.VoidDelegate onOk, Utils.VoidDelegate onCancel = null)
    {
        ViewMgr.Ins.ShowTopView<MessageBoxPanel>(new Message { text = text, onOk = onOk, onCancel = onCancel, hasCancel = true });
    }

    public static void ShowConfirm(int stringId, Utils.VoidDelegate onOk = null)
    {
        ShowConfirm(Utils.GetString(stringId), onOk);
    }

    public static void ShowConfirm(string text, Utils.VoidDelegate onOk = null)
    {
        ViewMgr.Ins.ShowTopView<MessageBoxPanel>(new Message { text = text, onOk = onOk });
    }

    protected override void onInit()
    {
        ClickListener.Get(btn_ok).onClick = OnClickOk;
        ClickListener.Get(btn_cancel).onClick = OnClickCancel;
    }

    protected override void onShow(object param = null, string childView = null)
    {
        _message = (Message)param;
        SetLabelText(txt_content, _message.text);
        btn_cancel.SetActive(_message.hasCancel);
    }

    private void OnClickOk(GameObject go)
    {
        Message message = _message;
        Hide();
        Utils.TriggerEvent(message.onOk);
    }

    private void OnClickCancel(GameObject go)
    {
        Message message = _message;
        Hide();
        Utils.TriggerEvent(message.onCancel);
    }

    protected override void Awake()
    {
        base.Awake();
        GameObjectData data = this.gameObject.GetComponent<GameObjectData>();
        txt_content = data.GameObjects[0].gameObject;
        btn_ok = data.GameObjects[1].gameObject;
        btn_cancel = data.GameObjects[2].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
