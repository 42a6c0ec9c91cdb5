/*
 * Console screen that sends the typed text to the server as a CGMCommand through Client2Gs, and
 * sends nothing when the input is empty. Awake fills the input, send button and close button from
 * GameObjectData slots 0 to 2, and onInit then wires the two buttons' clicks to them.
 */
using UnityEngine;
using gs.gm.msg;

/// <summary>
/// GM控制台：输入命令发给服务器
/// </summary>
public class GMPanel : View
{
    private GameObject inp_cmd, btn_send, btn_close;

    protected override void onInit()
    {
        UIEventListener.Get(btn_send).onClick = OnSend;
        UIEventListener.Get(btn_close).onClick = o => Hide();
    }

    private void OnSend(GameObject go)
    {
        var cmd = GetInputText(inp_cmd);
        if (string.IsNullOrEmpty(cmd))
            return;
        CGMCommand c = new CGMCommand();
        c.cmd = cmd;
        Client2Gs.Ins.Send(c);
    }

    protected override void Awake()
    {
        base.Awake();
        GameObjectData data = gameObject.GetComponent<GameObjectData>();
        inp_cmd = data.GameObjects[0];
        btn_send = data.GameObjects[1];
        btn_close = data.GameObjects[2];
        ViewMgr.Ins.addView(this);
    }
}
