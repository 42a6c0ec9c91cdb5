/*
 * Keeps the client's copy of the box store. It subscribes to server box messages, and after each
 * box action reply (add, open, fast unlock, unlock, buy) it sends a CBoxInfo request rather than
 * editing local data. The SBoxInfo reply that follows replaces the slot dictionary, store level
 * and experience, then fires UpdateBoxInfoAction for any open panel. Open and buy replies also
 * keep their drop detail in CurOpenBoxDrop for the reveal panel to read.
 */
using System;
using System.Collections.Generic;
using cfg;
using gs;
using gs.box.msg;
using UnityEngine;
using gs.drop.msg;


public class BoxMgr : Singleton<BoxMgr> {


    //VIP增加的宝箱仓库级别
    public int BoxStoreLevel = 0;
    //当前仓库级别的经验
    public int BoxExp = 0;
    //增加宝箱回调
    public Action UpdateBoxInfoAction;

    /// <summary>
    /// Keyed by slot position. Each SBoxInfo replaces it wholesale, so references held elsewhere go
    /// stale after a refresh.
    /// </summary>
    public Dictionary<int, OneBoxInfo> BoxsDic = new Dictionary<int, OneBoxInfo>();

    public DropDetail CurOpenBoxDrop = null;

    public int DropBoxId = 1;

    public bool IsFull = false;

    /// <summary>
    /// Each call adds the handlers again, so it must run once, before any box message arrives.
    /// </summary>
    public void Init() {
        SBoxInfo.handler += OneBoxInfo;
        SAddBox.handler += OnSAddBox;
        SOpenBox.handler += OnSOpenBox;
        SFastUnlock.handler += OnSFastUnlock;
        SUnlockBox.handler += OnSUnlockBox;
        SBoxError.handler += OnSBoxError;
        SBuyBox.handler += OnSBuyBox;
        SBattleDropBox.handler += OnSBattleDropBox;
    }

    void OnSBattleDropBox(SBattleDropBox msg) {
        DropBoxId = msg.boxId;
        IsFull = msg.isGain;
    }

    void OnSBuyBox(SBuyBox msg) {
        CurOpenBoxDrop = msg.dropDetail;
        CBoxInfo c = new CBoxInfo();
        Client2Gs.Ins.Send(c);
    }

    void OnSBoxError(SBoxError msg) {
        AlertBox.Show(99);
    }

    void OnSUnlockBox(SUnlockBox msg) {
        CBoxInfo c = new CBoxInfo();
        Client2Gs.Ins.Send(c);
    }

    void OnSFastUnlock(SFastUnlock msg) {
        CBoxInfo c = new CBoxInfo();
        Client2Gs.Ins.Send(c);
    }

    void OnSOpenBox(SOpenBox msg) {
        CurOpenBoxDrop = msg.dropDetail;
        CBoxInfo c = new CBoxInfo();
        Client2Gs.Ins.Send(c);
    }

    void OnSAddBox(SAddBox msg) {
        CBoxInfo c = new CBoxInfo();
        Client2Gs.Ins.Send(c);
    }


    void OneBoxInfo(SBoxInfo msg) {
        BoxsDic = msg.boxStore;
        BoxStoreLevel = msg.storeLevel;
        BoxExp = msg.storeExp;
        if (UpdateBoxInfoAction != null) {
            UpdateBoxInfoAction();
        }
    }


    /// <summary>
    /// True as soon as one slot is unlocked with no time left, the same test OpenBoxPanel uses for
    /// its ready state.
    /// </summary>
    public bool HaveBoxCanOpen() {
        foreach (var box in BoxsDic) {
            if (box.Value.isUnlock && box.Value.remainTime <= 0) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the remaining time of the first counting-down box met in dictionary order, or 0 when
    /// none is counting down.
    /// </summary>
    public int BoxUnClockRemainTime() {
        foreach (var box in BoxsDic) {
            if (box.Value.isUnlock && box.Value.remainTime > 0) {
                return box.Value.remainTime;
            }
        }
        return 0;
    }

    //决定出售的宝箱类型
    public BoxCfg GetSellBox() {
        // Takes the first config in list order whose level equals the current store level and
        // whose boxType is 99. Returns null when none matches.
        List<BoxCfg> allList = BoxCfg.GetAllList();
        foreach (var boxCfg in allList) {
            if (boxCfg.level == BoxStoreLevel && boxCfg.boxType == 99) {
                return boxCfg;
            }
        }
        return null;
    }
}
