/*
 * Scans a QR code for a positive numeric role id and asks the server to follow that player, or, if
 * that player is already followed, shows a confirmation that closes the panel. Awake gathers the
 * scanner and close button, onInit wires them, and onShow and onHide pair the scanner and server
 * subscriptions so handlers fire only while the panel is shown.
 */
using UnityEngine;
using gs.drop.msg;
using gs.friends.msg;
using System.Text;

public class QRPanel : View
{
    private QRCodeDecodeController _qrCodeDecodeController;
    private GameObject m_qRController;
    private GameObject btn_close;

    protected override void onInit()
    {
        // Depends on Awake having filled m_qRController from the GameObjectData slots.
        _qrCodeDecodeController = m_qRController.GetComponent<QRCodeDecodeController>();
        ClickListener.Get(btn_close).onClick = delegate { Hide(); };
    }
    protected override void onShow(object param = null, string childView = null)
    {
        if (_qrCodeDecodeController != null)
        {
            _qrCodeDecodeController.onQRScanFinished += qrScanFinished;
        }
        SFriendError.handler += OnFriendErrorhandle;
        SCare.handler += OnSCarehandle;
    }


    protected override void onHide(string childView = null)
    {
        // Removes exactly what onShow added, so showing the panel again does not register
        // qrScanFinished or the server handlers twice.
        _qrCodeDecodeController.onQRScanFinished -= qrScanFinished;
        _qrCodeDecodeController.StopWork();
        SFriendError.handler -= OnFriendErrorhandle;
        SCare.handler -= OnSCarehandle;
    }

    protected override void onDestroy()
    {

    }

    private void qrScanFinished(string dataText)
    {
        if (string.IsNullOrEmpty(dataText))
            return;
        long roleId;
        // Non-numeric text, values outside the long range and ids of zero or below are ignored;
        // for example "1024" proceeds, while "abc" and "-5" return.
        if (!long.TryParse(dataText, out roleId))
            return;
        if (roleId <= 0)
            return;
        if (Singleton<FriendsMgr>.Ins.IsInCareList(roleId))
        {
            MessageBoxPanel.ShowConfirm(Utils.GetString(90), alreadyCared);
        }
        else
        {
            CCare info = new CCare();
            // Gives the same value as roleId, because TryParse already succeeded on this text.
            info.roleId = long.Parse(dataText);
            Client2Gs.Ins.Send(info);
            // The server's SCare reply is handled in OnSCarehandle, which stops scanning and shows
            // a confirmation that closes the panel.
            _qrCodeDecodeController.Reset();
        }
    }

    #region event
    private void OnFriendErrorhandle(SFriendError info)
    {
        Hide();
    }
    private void OnSCarehandle(SCare info)
    {
        _qrCodeDecodeController.StopWork();
        MessageBoxPanel.ShowConfirm(Utils.GetString(91), reQR);
    }
    #endregion

    protected override void Awake()
    {
        base.Awake();
        GameObjectData go2GameObject = gameObject.GetComponent<GameObjectData>();

        // Slot order in GameObjectData is fixed: 0 is the scanner object and 1 is the close
        // button.
        m_qRController = go2GameObject.GameObjects[0].gameObject;
        btn_close = go2GameObject.GameObjects[1].gameObject;

        ViewMgr.Ins.addView(this);
    }

    private void alreadyCared()
    {
        _qrCodeDecodeController.StopWork();
        Hide();
    }

    private void reQR()
    {
        Hide();
    }
}
