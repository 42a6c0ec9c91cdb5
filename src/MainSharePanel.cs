/*
 * Share panel that shows whether the player has already shared and lets them share the game to the
 * two WeChat targets. onShow subscribes to the server replies and the share result, then asks the
 * server for the current state; onHide removes the same handlers, so repeated shows don't stack
 * them. A successful share sends a message to the server, and the server's reply updates the
 * label.
 */
using gs.role.msg;
using UnityEngine;
using System.IO;

public class MainSharePanel : View
{
    GameObject btn_close;
    GameObject btn_share;
    GameObject txt_is_get;

    protected override void onInit()
    {
        UIEventListener.Get(btn_close).onClick=_=> { Hide(); };
        UIEventListener.Get(btn_share).onClick = _ => {
            Platform[] platformArray = new Platform[] { Platform.WEIXIN, Platform.WEIXIN_CIRCLE };
            string imagePath = Utils.GetPersistentPath("logo.png");
            // The logo is copied from Resources into persistent storage only if it is missing,
            // since the share call takes a file path.
            if (!File.Exists(Utils.GetPersistentPath("logo.png")))
            {
                Texture2D image = Resources.Load<Texture2D>("shareIcon/logo");
                Stream output = new FileStream(imagePath, FileMode.OpenOrCreate);
                BinaryWriter writer = new BinaryWriter(output);
                writer.Write(image.EncodeToPNG());
                writer.Close();
                output.Close();
            }
            Social.OpenShareWithImagePath(platformArray, Utils.GetString(181), imagePath, Utils.GetString(180), GameConst.GameLoadPath, ShareDelegate.shareDelegate);
        };
    }
    protected override void onShow(object param = null, string childView = null)
    {
        ShareDelegate.OnShareResult+= OnShareResult;
        SShareGame.handler += SShareGameHandle;
        SOpenShareGame.handler += SOpenShareGameHandle;
        COpenShareGame msg = new COpenShareGame();
        Client2Gs.Ins.Send(msg);
    }
    void SOpenShareGameHandle(SOpenShareGame msg)
    {
        // Shows string 155 if already shared, otherwise 154; a share confirmation sets 155
        // directly.
        SetLabelText(txt_is_get,Utils.GetString( msg.isShare?155:154));
    }
    void SShareGameHandle(SShareGame msg)
    {
        SetLabelText(txt_is_get, Utils.GetString(155));
    }   
    protected override void onHide(string childView = null)
    {
        ShareDelegate.OnShareResult -= OnShareResult;
        SShareGame.handler -= SShareGameHandle;
        SOpenShareGame.handler -= SOpenShareGameHandle;
    }
    void OnShareResult(bool sucess)
    {
        if(sucess)
        {
            CShareGame msg = new CShareGame();
            Client2Gs.Ins.Send(msg);
        }
    }
    protected override void Awake()
    {
        base.Awake();
        var dataGo = gameObject.GetComponent<GameObjectData>();
        // Slot order must match the GameObjectData list on the prefab.
        btn_close = dataGo.GameObjects[0].gameObject;
        btn_share = dataGo.GameObjects[1].gameObject;
        txt_is_get = dataGo.GameObjects[2].gameObject;

        ViewMgr.Ins.addView(this);
    }
}
