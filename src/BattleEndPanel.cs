/*
 * Drives the end-of-battle results screen as a chain of child panels. The order runs from a
 * rank-grade panel with a star-change animation, to a box/coin reward panel, to a paged panel of
 * paired photos, and ends at a full leaderboard; separate click handlers reach the first-place and
 * reward panels. onShow builds _allPlayer: alive players sorted by area then kills, followed by
 * dead players whose area and kills are zeroed. From that list it derives myEndRank, which the
 * reward, box and share steps all read. WhitchChildPanelShow keeps exactly one child panel visible
 * at a time. The continue buttons on the rank and box panels are cleared and re-armed one second
 * later by AddCloseEvent. The SCare subscription taken in onShow is released in onHide, which also
 * resets the photo paging and destroys the spawned box object.
 */
using DG.Tweening;
using gs;
using gs.friends.msg;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleEndPanel : View
{
    /// <summary>
    /// Battle singleton captured when the panel is constructed; every handler reads players, levels
    /// and mode through it.
    /// </summary>
    Battle battle = Singleton<Battle>.Ins;
    /// <summary>
    /// One-based position of the local player in _allPlayer, set in onShow. FindIndex returns -1
    /// when the player is absent, which gives 0 here. It is shown on the reward and finish panels,
    /// sent to SharePanel, and used to index rankGold in ShowBoxPanel.
    /// </summary>
    private int myEndRank;
    private RectTransform rectTransform;

    /// <summary>
    /// Leaderboard order: sorted alive players first, then dead players in DeadPlayerList order. A
    /// row's displayed rank is its index plus one.
    /// </summary>
    private List<Player> _allPlayer;
    /// <summary>
    /// Zero-based index of the photo pair on screen; it ranges from 0 to _pageNum - 1 once photos
    /// exist.
    /// </summary>
    private int _curPage = 0;
    /// <summary>
    /// Textures of the pair on screen, kept so the share button can pass them to SharePanel.
    /// </summary>
    private Texture _curLiftPhoto;
    private Texture _curRightPhoto;
    /// <summary>
    /// Number of complete photo pairs, computed as photoInfoList.Count / 2 in PreparePhoto.
    /// </summary>
    private int _pageNum = 0;
    /// <summary>
    /// Photo infos of the pair currently displayed. They are null until ShowPagePhoto assigns them,
    /// and RefreshCareButton reads their RoleId.
    /// </summary>
    private PhotoInfo _leftPhotoInfo;
    private PhotoInfo _rightPhotoInfo;

    /// <summary>
    /// Flattened photo pairs: even indices feed the left image and odd indices the right.
    /// PreparePhoto only appends, so onHide clears the list to keep entries from repeating on the
    /// next show.
    /// </summary>
    private List<PhotoInfo> photoInfoList = new List<PhotoInfo>();
    /// <summary>
    /// Level-up effect instance, assigned when its asynchronous load completes; ShowBoxPanel
    /// destroys it.
    /// </summary>
    private GameObject levelUpEffect;

    /// <summary>
    /// Box animation object created asynchronously in ShowBoxPanel and destroyed in onHide.
    /// </summary>
    private GameObject boxGo;

    /// <summary>
    /// Registers every button handler once; the handlers read panel state when clicked, not when
    /// registered.
    /// </summary>
    protected override void onInit()
    {
        // Sorts battle.AlivePlayerList itself in place, not the _allPlayer copy, before naming the
        // top player; an empty list leaves the name label unchanged.
        ClickListener.Get(m_battleEnd).onClick = (go) => { WhitchChildPanelShow(m_firstPanel); battle.AlivePlayerList.Sort(SortPlayerRankByArea); if (battle.AlivePlayerList.Count > 0) { SetLabelText(txt_firstName, battle.AlivePlayerList[0].Name); } };

        ClickListener.Get(m_firstPanel).onClick = (go) => { ShowRewardPanel(); };
        ClickListener.Get(btn_showReward).onClick = (go) => {  };
        ClickListener.Get(btn_rewardPanelContinue).onClick = (go) => {
            ShowRankPanel();
        };
        // Opens SharePanel on its Level page with no other data filled in.
        ClickListener.Get(btn_showRank).onClick = (go) => {
            SharePanel.ShareItem share = new SharePanel.ShareItem();
            share.SharePageType = SharePanel.SharePage.Level;
            ViewMgr.Ins.ShowView<SharePanel>(share);
        };
        ClickListener.Get(btn_toMainPanel).onClick = OnClickReturnMainPanel;

        // Closes the current battle and hides BattlePanel before any new start. Xianshi mode asks
        // the server for a new battle with battleType 1, RobotXianshi restarts locally, and any
        // other mode only closes.
        ClickListener.Get(btn_playAgain).onClick = go  =>
        {
            //重复进入战斗
            battle.Close();
            ViewMgr.Ins.HideView<BattlePanel>();

            if (battle.BattleMode == Battle.Mode.Xianshi)
            {
                var msg = new gs.battle.msg.CClickBattle();
                msg.battleType = 1;
                Client2Gs.Ins.Send(msg);
            }
            if (battle.BattleMode == Battle.Mode.RobotXianshi)
            {
                Battle.Ins.Start(Battle.Mode.RobotXianshi);
            }
        };
        ClickListener.Get(btn_nextPhoto).onClick = NextPhoto;
        ClickListener.Get(btn_prePhoto).onClick = PrePhoto;
        // A dead local player shares zero area and kills; otherwise the live counts are sent
        // together with myEndRank.
        ClickListener.Get(btn_showFinishInfo).onClick = go => {

            SharePanel.ShareItem share = new SharePanel.ShareItem();
            share.SharePageType = SharePanel.SharePage.Rank;
            if (battle.SelfPlayer.Dead)
            {
                share.Area = 0;
                share.Kill = 0;
            }
            else
            {
                share.Area = battle.SelfPlayer.HomeCellNum;
                share.Kill = battle.SelfPlayer.KillNum;
            }
            share.Rank = myEndRank;
            ViewMgr.Ins.ShowView<SharePanel>(share);
        };
        ClickListener.Get(btn_photoCoutinue).onClick = go => { ShowFinishPanel(); };
        ClickListener.Get(btn_showPhoto).onClick = go => {
            SharePanel.ShareItem share = new SharePanel.ShareItem();
            share.SharePageType = SharePanel.SharePage.Photo;
            share.Tex1 = _curLiftPhoto;
            share.Tex2 = _curRightPhoto;
            ViewMgr.Ins.ShowView<SharePanel>(share);
        };
    }

    /// <summary>
    /// Runs on each show: rebuilds the leaderboard, fixes myEndRank, then picks the first panel
    /// from param.
    /// </summary>
    protected override void onShow(object param = null, string childView = null)
    {
        // A fresh list on every show keeps players from an earlier battle out of the ranking.
        _allPlayer = new List<Player>();
        _allPlayer.AddRange(battle.AlivePlayerList);

        // Paired with the removal in onHide so follow replies only update this panel while it is
        // shown.
        SCare.handler += OnSCare;

        m_cell.gameObject.SetActive(false);
        // Only alive players are sorted, and dead ones are appended afterwards, so every dead
        // player ranks below every alive one. Example: alive A (300 cells, 2 kills), B (300, 5)
        // and C (500, 0) sort to C, B, A; dead D then gets rank 4.
        _allPlayer.Sort(SortPlayerRankByArea);
        // Zeroing mutates the shared Player objects, so anything that reads a dead player's
        // HomeCellNum or KillNum afterwards sees 0.
        foreach (var item in battle.DeadPlayerList)
        { item.HomeCellNum = 0; item.KillNum = 0; }

        _allPlayer.AddRange(battle.DeadPlayerList);
        myEndRank = _allPlayer.FindIndex(p => p.Id == battle.SelfPlayerId) + 1;
        // Writes the computed rank back onto the local Player so other code can read it.
        Singleton<Battle>.Ins.SelfPlayer.Rank = myEndRank;
        btn_playAgain.SetActive(true);

        // "endLess" and "watchBattle" skip straight to the leaderboard, and "watchBattle" also
        // hides play-again. Any other non-null param changes no child panel, while null starts the
        // rank-grade flow.
        if (param != null)
        {
            string temp = param as string;
            if (temp == "endLess")
            {
                ShowFinishPanel();
            }
            if (temp == "watchBattle")
            {
                ShowFinishPanel();
                btn_playAgain.SetActive(false);
            }
        }
        else
        {
            ShowRankPanel();
        }

        // The world objects stay hidden while results are shown; onHide re-enables them.
        WorldData.Ins.WorldParent.gameObject.SetActive(false); 
    }

    /// <summary>
    /// Undoes onShow and resets photo paging so the next PreparePhoto starts from an empty list at
    /// page 0.
    /// </summary>
    protected override void onHide(string childView = null)
    {
        SCare.handler -= OnSCare;
        WorldData.Ins.WorldParent.gameObject.SetActive(true);

        photoInfoList.Clear();
        _curPage = 0;
        _curLiftPhoto = null;
        _curRightPhoto = null;
        _pageNum = 0;
        GameObject.Destroy(boxGo);
    }

    protected override void onDestroy()
    {

    }

    /// <summary>
    /// 关注结果返回
    /// </summary>
    /// <param name="msg"></param>
    void OnSCare(SCare msg)
    {
        // Refreshes only the panel that is visible. The leaderboard rows are refilled through
        // FillRankPanel so their follow buttons match the new relation, and the photo panel
        // re-evaluates its two follow buttons.
        if (m_finishPanel.activeSelf)
        {
            UIScrollPanel scp = scp_rank.GetComponent<UIScrollPanel>();
            scp.ResetNoPos(_allPlayer.Count, FillRankPanel);
        }
        if (m_photo.activeSelf)
        {
            RefreshCareButton();
        }
    }

    /// <summary>
    /// Hides all eight child panels, then shows go; passing null leaves every child panel hidden.
    /// </summary>
    private void WhitchChildPanelShow(GameObject go = null)
    {
        m_battleEnd.SetActive(false);
        m_firstPanel.SetActive(false);
        m_bestTeamPanel.SetActive(false);
        m_rewardPanel.SetActive(false);
        m_rankPanel.SetActive(false);
        m_finishPanel.SetActive(false);
        m_boxPanel.SetActive(false);
        m_photo.SetActive(false);

        if (go != null)
        {
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Each side has three states, checked in order. An already-followed role shows the followed
    /// marker; a real role (RoleId not -1) that is not the local player shows the follow button;
    /// otherwise both are hidden. Both photo infos must be non-null, which holds after
    /// ShowPagePhoto.
    /// </summary>
    private void RefreshCareButton()
    {
        if (Singleton<FriendsMgr>.Ins.IsInCareList(_leftPhotoInfo.RoleId))
        {
            btn_careLeft.SetActive(false);
            m_caredLeft.SetActive(true);
        }

        else if (_leftPhotoInfo.RoleId != -1 && _leftPhotoInfo.RoleId != battle.SelfPlayerId)
        {
            btn_careLeft.SetActive(true);
            m_caredLeft.SetActive(false);
        }
        else
        {
            btn_careLeft.SetActive(false);
            m_caredLeft.SetActive(false);
        }

        if (Singleton<FriendsMgr>.Ins.IsInCareList(_rightPhotoInfo.RoleId))
        {
            btn_careRight.SetActive(false);
            m_caredRight.SetActive(true);
        }
        else if (_rightPhotoInfo.RoleId != -1 && _rightPhotoInfo.RoleId != battle.SelfPlayerId)
        {
            btn_careRight.SetActive(true);
            m_caredRight.SetActive(false);
        }
        else
        {
            btn_careRight.SetActive(false);
            m_caredRight.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the displayed pair, gathers photos, and shows page 0 when at least one complete pair
    /// exists; with no pairs it goes on to the leaderboard. The arrow states use _curPage, which
    /// onHide resets to 0 to match the page shown.
    /// </summary>
    private void ShowPhotoPanel()
    {
        _leftPhotoInfo = null;
        _rightPhotoInfo = null;

        PreparePhoto();
        if (photoInfoList.Count > 1)
        {
            WhitchChildPanelShow(m_photo);
            ShowPagePhoto(0);
            btn_prePhoto.SetActive(_curPage != 0);
            btn_nextPhoto.SetActive(_curPage != (_pageNum - 1));
        }
        else
        {
            // 没有照片信息
            ShowFinishPanel();
        }
    }

    /// <summary>
    /// Advances one page and clamps at the last one. Example: with _pageNum 3 and _curPage 2, the
    /// value becomes 3, is clamped back to 2, and the next arrow hides.
    /// </summary>
    private void NextPhoto(GameObject go)
    {
        _curPage += 1;
        if (_curPage >= _pageNum)
        {
            _curPage = _pageNum - 1;
        }
        btn_prePhoto.SetActive(_curPage != 0);
        btn_nextPhoto.SetActive(_curPage != (_pageNum - 1));

        ShowPagePhoto(_curPage);
    }

    /// <summary>
    /// Steps back one page and clamps at 0, hiding the previous arrow there.
    /// </summary>
    private void PrePhoto(GameObject go)
    {
        _curPage -= 1;
        if (_curPage < 0)
        {
            _curPage = 0;
        }
        btn_prePhoto.SetActive(_curPage != 0);
        btn_nextPhoto.SetActive(_curPage != (_pageNum - 1));

        ShowPagePhoto(_curPage);
    }

    /// <summary>
    /// Walks map photo slots 0 to 9 as the pairs (0,1), (2,3) and so on, so at most five pairs are
    /// kept. A pair is kept only when both RoleIds differ from -1 and neither image texture is
    /// named zhandi. Example: if only slots 2-3 and 6-7 pass, the list holds 4 entries and there
    /// are 2 pages.
    /// </summary>
    private void PreparePhoto()
    {
        for (int i = 0; i < 10; i = i + 2)
        {
            if (battle.Map.PhotoIndex2PhotoInfo[i].RoleId == -1 || battle.Map.PhotoIndex2PhotoInfo[i + 1].RoleId == -1 || (battle.Map.PhotoIndex2PhotoInfo[i].SelfPhotoImage.CellTexture.name == "zhandi") || (battle.Map.PhotoIndex2PhotoInfo[i + 1].SelfPhotoImage.CellTexture.name == "zhandi"))
                continue;
            else
            {
                photoInfoList.Add(battle.Map.PhotoIndex2PhotoInfo[i]);
                photoInfoList.Add(battle.Map.PhotoIndex2PhotoInfo[i + 1]);
            }

        }

        _pageNum = photoInfoList.Count / 2;
    }

    /// <summary>
    /// Shows the pair for curPage and binds the follow buttons to its players.
    /// </summary>
    private void ShowPagePhoto(int curPage)
    {
        // Returns without changes when the pair's indices fall outside the list. Example: with 4
        // entries, page 2 needs indices 4 and 5, both past index 3.
        if (curPage * 2 > photoInfoList.Count - 1 || curPage * 2 + 1 > photoInfoList.Count - 1)
            return;

        _leftPhotoInfo = photoInfoList[curPage * 2];
        _rightPhotoInfo = photoInfoList[curPage * 2 + 1];

        _curLiftPhoto = _leftPhotoInfo.SelfPhotoImage.mainTexture;
        _curRightPhoto = _rightPhotoInfo.SelfPhotoImage.mainTexture;

        m_photoLeft.GetComponent<RawImage>().texture = _curLiftPhoto;
        m_photoRight.GetComponent<RawImage>().texture = _curRightPhoto;

        // Both images start off-screen at ±1000 and slide to ±185 over 0.2 s on every page change.
        m_photoLeft.transform.SetLocalPositionX(-1000);
        m_photoRight.transform.SetLocalPositionX(1000);

        m_photoLeft.transform.DOLocalMoveX(-185f, 0.2f);
        m_photoRight.transform.DOLocalMoveX(185f, 0.2f);

        // Runs before the RoleId checks below, which can still hide a follow button for a side
        // with no role.
        RefreshCareButton();
        if (_leftPhotoInfo.RoleId == -1)
        {
            txt_leftName.transform.parent.gameObject.SetActive(false);
            btn_careLeft.SetActive(false);
        }
        else
        {
            txt_leftName.transform.parent.gameObject.SetActive(true);
            Player leftPlayer = battle.GetPlayer(_leftPhotoInfo.RoleId);
            SetLabelText(txt_leftName, leftPlayer.Name);
            // The handler is rebound on every page so the follow request targets the player shown
            // now, captured as leftPlayer.
            ClickListener.Get(btn_careLeft).onClick = go =>
            {
                FriendsMgr.Ins.ToCareFirend(leftPlayer.Id);
            };
        }

        if (_rightPhotoInfo.RoleId == -1)
        {
            txt_rightName.transform.parent.gameObject.SetActive(false);
            btn_careRight.SetActive(false);
        }
        else
        {
            txt_rightName.transform.parent.gameObject.SetActive(true);
            Player rightPlayer = battle.GetPlayer(_rightPhotoInfo.RoleId);
            SetLabelText(txt_rightName, rightPlayer.Name);
            // Same per-page rebinding for the right photo's player.
            ClickListener.Get(btn_careRight).onClick = go =>
            {
                FriendsMgr.Ins.ToCareFirend(rightPlayer.Id);
            };
        }
    }

    /// <summary>
    /// Fills the reward summary from the local player; GamingTime is formatted by
    /// Utils.GetNoHourTimeString.
    /// </summary>
    private void ShowRewardPanel()
    {
        WhitchChildPanelShow(m_rewardPanel);

        SetLabelText(txt_rank, myEndRank);
        SetLabelText(txt_area, battle.SelfPlayer.HomeCellNum);
        SetLabelText(txt_killNum, battle.SelfPlayer.KillNum);
        SetLabelText(txt_gameTime, Utils.GetNoHourTimeString(battle.SelfPlayer.GamingTime));
        SetLabelText(txt_rewardCoinNum, battle.SelfPlayer.RewardCoinNum);
    }

    /// <summary>
    /// Sets the grade icon, name and stars, then starts the change animation. A BattleLevel past
    /// the last configured level uses the last config, hides the star row and shows a number
    /// instead. Example: with 30 configs and level 33, that number is 7 + 33 - 30 = 10.
    /// </summary>
    private void ShowRankPanel()
    {
        WhitchChildPanelShow(m_rankPanel);

        List<cfg.LevelCfg> allLevelList = cfg.LevelCfg.GetAllList();
        if (RoleMgr.Ins.BattleLevel > allLevelList.Count)
        {
            cfg.LevelCfg config = cfg.LevelCfg.Get(allLevelList.Count);
            SetTexture(m_rankPic, "texture/" + config.icon);

            Debug.LogError(allLevelList.Count);
            m_starObj.SetActive(false);
            txt_starNum.SetActive(true);
            SetLabelText(txt_myRank, config.name);
            SetLabelText(txt_starNum, (7 + RoleMgr.Ins.BattleLevel - allLevelList.Count));
        }
        else
        {
            // A missing config falls back to level 1. m_star must hold at least maxstar slots.
            cfg.LevelCfg config = cfg.LevelCfg.Get(RoleMgr.Ins.BattleLevel);

            if (config == null)
            {
                config = cfg.LevelCfg.Get(1);
            }
            SetTexture(m_rankPic, "texture/" + config.icon);
            m_starObj.SetActive(true);
            txt_starNum.SetActive(false);
            SetLabelText(txt_myRank, config.name);

            // Example with maxstar 5 and star 3: slots 0-4 are shown, slots 0-2 are filled, slots
            // 3-4 are empty, and any slot from 5 on is hidden.
            for (int i = 0; i < config.maxstar; i++)
            {
                m_star[i].SetActive(true);
            }

            for (int i = config.maxstar; i < m_star.Length; i++)
            {
                m_star[i].SetActive(false);
            }

            for (int i = 0; i < config.star; i++)
            {
                m_star[i].transform.FindChild("star").gameObject.SetActive(true);
            }

            for (int i = config.star; i < m_star.Length; i++)
            {
                m_star[i].transform.FindChild("star").gameObject.SetActive(false);
            }
        }

        // Runs after the static setup because it can replace the icon and empty a star to animate
        // it.
        ShowGradingEffect();
        // The continue button is disabled and re-armed one second later. Invoke looks up
        // AddCloseEvent by its name string, so renaming that method silently stops the re-arming.
        ClickListener.Get(btn_rankPanelContinue).onClick = null;
        Invoke("AddCloseEvent", 1f);
    }

    /// <summary>
    /// Compares battle.LastLevel with the current BattleLevel to choose an animation, falling back
    /// to the last config for either level when it has none.
    /// </summary>
    private void ShowGradingEffect()
    {
        m_rankDown.SetActive(false); ;
        m_rankUp.SetActive(false);
        cfg.LevelCfg lastLevelCfg = cfg.LevelCfg.Get(battle.LastLevel);
        if (lastLevelCfg == null)
        {
            lastLevelCfg = cfg.LevelCfg.Get(cfg.LevelCfg.GetAllList().Count);
        }
        cfg.LevelCfg newLevelCfg = cfg.LevelCfg.Get(RoleMgr.Ins.BattleLevel);
        if (newLevelCfg == null)
        {
            newLevelCfg = cfg.LevelCfg.Get(cfg.LevelCfg.GetAllList().Count);
        }
        m_rankPic.transform.localScale = Vector3.one;
        // A drop in level number plays the lose-star path, which shows the down marker and "-1".
        if (battle.LastLevel > RoleMgr.Ins.BattleLevel)
        {
            // When the star counts compare this way, the old icon shrinks to 0 over 0.4 s and the
            // new icon grows back; otherwise the new icon simply grows from 0. DoReduceStarAnim
            // runs after the grow.
            if (newLevelCfg.star > lastLevelCfg.star)
            {
                SetTexture(m_rankPic, "texture/" + lastLevelCfg.icon);
                m_rankPic.transform.localScale = Vector3.one;
                m_rankPic.transform.DOScale(0f, 0.4f).OnComplete(() =>
                {
                    SetTexture(m_rankPic, "texture/" + newLevelCfg.icon);
                    m_rankPic.transform.localScale = Vector3.zero;
                    m_rankPic.transform.DOScale(1f, 0.4f).OnComplete(() => {  DoReduceStarAnim(newLevelCfg); });
                });

            }
            else
            {
                m_rankPic.transform.localScale = Vector3.zero;
                m_rankPic.transform.DOScale(1f, 0.4f).OnComplete(() => {  DoReduceStarAnim(newLevelCfg); });
            }
            m_rankDown.SetActive(true);
            m_rankUp.SetActive(false);
            SetLabelText(txt_changeStarDes, Utils.GetString(220, newLevelCfg.rankRole_cutStar));
            SetLabelText(txt_changeStarNum, "-1");
        }
        else if (battle.LastLevel < RoleMgr.Ins.BattleLevel)
        {
            // Empties the star slot that DoAddStarAnim will pop back in, so the gain is seen as
            // animation. newLevelCfg.star must be at least 1.
            m_star[newLevelCfg.star - 1].transform.FindChild("star").gameObject.SetActive(false);
            if (newLevelCfg.star < lastLevelCfg.star)
            {
                SetTexture(m_rankPic, "texture/" + lastLevelCfg.icon);
                m_rankPic.transform.localScale = Vector3.one;
                m_rankPic.transform.DOScale(0f, 0.4f).OnComplete(() =>
                {
                    SetTexture(m_rankPic, "texture/" + newLevelCfg.icon);
                    // Here the new icon shrinks from three times size to normal, the reverse of
                    // the lose-star grow.
                    m_rankPic.transform.localScale = Vector3.one * 3f;
                    m_rankPic.transform.DOScale(1f, 0.4f).OnComplete(() => { DoAddStarAnim(newLevelCfg); });
                    // The effect loads asynchronously; its instance is kept so ShowBoxPanel can
                    // destroy it.
                    EffectMgr.Ins.PlayEffect("effect/duanweihuizhang_01.ab", transform).OnComplete("effect/duanweihuizhang_01.ab", (eff2) => { levelUpEffect = eff2; }); ;
                });
            }
            else
            {
                m_rankPic.transform.localScale = Vector3.one * 3f;
                m_rankPic.transform.DOScale(1f, 0.4f).OnComplete(() => { DoAddStarAnim(newLevelCfg) ; });
            }
        }
        else if(battle.LastLevel == RoleMgr.Ins.BattleLevel)
        {
            //如果没变就直接进入奖盒
            Debug.LogError(" RoleMgr.Ins.BattleLevel" + RoleMgr.Ins.BattleLevel);
            battle.LastLevel = RoleMgr.Ins.BattleLevel;
            ShowBoxPanel();
        }
        // Updated on every path so the next battle compares against this result; the running
        // animations already hold their config objects.
        battle.LastLevel = RoleMgr.Ins.BattleLevel;
    }

    /// <summary>
    /// Slides the description in from x = 1000 to -12.2 over 0.4 s and waits 0.5 s. It then pops
    /// the star at index star-1 from scale 0, plays the star effect, and swaps in the up marker,
    /// which scales from 2 to 1. The labels are set right away, before the sequence plays.
    /// </summary>
    void DoAddStarAnim(cfg.LevelCfg newLevelCfg)
    {
        m_changeStarDes.transform.SetLocalPositionX(1000);
        Sequence seq = DOTween.Sequence();
        seq.Append(m_changeStarDes.transform.DOLocalMoveX(-12.2f, 0.4f));
        seq.AppendInterval(0.5f);
        seq.AppendCallback(() =>
        {
            GameObject star = m_star[newLevelCfg.star - 1].transform.FindChild("star").gameObject;
            star.SetActive(true);
            star.transform.localScale = Vector3.zero;
            star.transform.DOScale(1f, 0.4f);

            EffectMgr.Ins.PlayEffect("effect/duanweixingxing_01.ab", m_star[newLevelCfg.star - 1].transform);

            m_rankDown.SetActive(false);
            m_rankUp.SetActive(true);

            m_rankUp.transform.localScale = Vector3.one * 2f;
            m_rankUp.transform.DOScale(1f, 0.3f);
        }
        );
        SetLabelText(txt_changeStarDes, Utils.GetString(219, newLevelCfg.rankRole_addStar));
        SetLabelText(txt_changeStarNum, "+1");
    }

    /// <summary>
    /// Same slide-in, but it waits 1 s and then scales the down marker from 0 to 1 over 0.5 s; no
    /// star slot changes.
    /// </summary>
    void DoReduceStarAnim(cfg.LevelCfg newLevelCfg)
    {
        m_changeStarDes.transform.SetLocalPositionX(1000);
        Sequence seq = DOTween.Sequence();
        seq.Append(m_changeStarDes.transform.DOLocalMoveX(-12.2f, 0.4f));
        seq.AppendInterval(1f);
        seq.AppendCallback(() =>
        {
            m_rankDown.SetActive(true);
            m_rankUp.SetActive(false);

            m_rankDown.transform.localScale = Vector3.zero;
            m_rankDown.transform.DOScale(1f, 0.5f);
        }
        );
        SetLabelText(txt_changeStarDes, Utils.GetString(220, newLevelCfg.rankRole_cutStar));
        SetLabelText(txt_changeStarNum, "-1");
    }

    /// <summary>
    /// Rebuilds the leaderboard with one row per entry in _allPlayer and fills the separate
    /// local-player row.
    /// </summary>
    private void ShowFinishPanel()
    {
        WhitchChildPanelShow(m_finishPanel);
        UIScrollPanel scp = scp_rank.GetComponent<UIScrollPanel>();
        scp.Reset(_allPlayer.Count, FillRankPanel);

        GBattleMyRankCell gCell = m_myRank.GetComponent<GBattleMyRankCell>();
        Player player = battle.SelfPlayer;
        SetLabelText(gCell.txt_playerName, player.Name);
        // A dead player is detected by list membership and shows fixed zeros.
        if (battle.DeadPlayerList.Contains(player))
        {
            SetLabelText(gCell.txt_area, "0.00%");
            SetLabelText(gCell.txt_kill, 0);
        }
        else
        {
            // Area is HomeCellNum as a share of 3600 cells. Example: 900 cells gives 900 / 3600 ×
            // 100 = 25, shown as "25.00 %".
            SetLabelText(gCell.txt_area, string.Format("{0:N2} ", player.HomeCellNum / 3600f * 100f) + "%");
            SetLabelText(gCell.txt_kill, player.KillNum);
        }
        SetLabelText(gCell.txt_rank, myEndRank);

        SetHeadSprite(gCell.m_head, player.Info.roleId, player.Info.headId, player.Info.photoSerial);
        SetHeadFrameSprite(gCell.m_headFrame, player.Info.headFrameId);
        RoleMgr.SetOwnHead(gCell.m_head);
    }

    /// <summary>
    /// The battle is closed before the jump. GameConst.IsCheck selects MainTwoPanel instead of
    /// MainPanel.
    /// </summary>
    private void OnClickReturnMainPanel(GameObject go)
    {
        battle.Close();
        if (GameConst.IsCheck)
        {
            ViewMgr.Ins.JumpToView<MainTwoPanel>(null, true);
        }
        else
        {
            ViewMgr.Ins.JumpToView<MainPanel>(null, true);
        }
    }

    /// <summary>
    /// Row callback for the scroll panel, where index maps straight into _allPlayer.
    /// </summary>
    void FillRankPanel(GameObject cell, int index)
    {
        GBattleRankCell gCell = cell.GetComponent<GBattleRankCell>();
        Player p = _allPlayer[index];
        SetLabelText(gCell.txt_playerName, p.Name);
        if (battle.DeadPlayerList.Contains(p))
        {
            SetLabelText(gCell.txt_area, "0.00%");
            SetLabelText(gCell.txt_kill, 0);
        }
        else
        {
            SetLabelText(gCell.txt_area, string.Format("{0:N2} ", p.HomeCellNum / 3600f * 100f) + "%");
            SetLabelText(gCell.txt_kill, p.KillNum);
        }

        SetHeadSprite(gCell.m_head, p.Info.roleId, p.Info.headId, p.Info.photoSerial);
        SetHeadFrameSprite(gCell.m_headFrame, p.Info.headFrameId);


        // Rebound on every fill so the follow request targets the player drawn at this index. The
        // SCare reply handled by OnSCare refills the rows.
        ClickListener.Get(gCell.btn_care_player).onClick = go =>
        {
            CCare msg = new CCare();
            msg.roleId = p.Id;
            Client2Gs.Ins.Send(msg);
        };

        // Mutual follow, one-way follow and no follow each show one of the three buttons.
        if (Singleton<FriendsMgr>.Ins.GetRoleRelation(p.Id) == FriendsMgr.RelationType.relation_eachothercare)
        {
            gCell.btn_cared_eachother.SetActive(true);
            gCell.btn_care_player.SetActive(false);
            gCell.btn_cared_player.SetActive(false);
        }
        else if (Singleton<FriendsMgr>.Ins.GetRoleRelation(p.Id) == FriendsMgr.RelationType.relation_care)
        {
            gCell.btn_cared_eachother.SetActive(false);
            gCell.btn_care_player.SetActive(false);
            gCell.btn_cared_player.SetActive(true);
        }
        else
        {
            gCell.btn_cared_eachother.SetActive(false);
            gCell.btn_care_player.SetActive(true);
            gCell.btn_cared_player.SetActive(false);
        }

        // The local player's row never shows any follow button, overriding the relation states
        // above.
        if (p.Id == battle.SelfPlayerId)
        {
            gCell.btn_cared_eachother.SetActive(false);
            gCell.btn_care_player.SetActive(false);
            gCell.btn_cared_player.SetActive(false);
        }

        // Ranks 1 to 3 get gold, silver and bronze medals; every other rank gets none.
        int rank = index + 1;
        SetLabelText(gCell.txt_rank, rank);
        switch (rank)
        {
            case 1:
                ShowMedal(gCell, gCell.m_gold);
                break;
            case 2:
                ShowMedal(gCell, gCell.m_silver);
                break;
            case 3:
                ShowMedal(gCell, gCell.m_bronze);
                break;
            default:
                ShowMedal(gCell);
                break;
        }
    }

    /// <summary>
    /// Hides all three medals, then shows go; null leaves no medal.
    /// </summary>
    private void ShowMedal(GBattleRankCell gCell, GameObject go = null)
    {
        gCell.m_gold.SetActive(false);
        gCell.m_silver.SetActive(false);
        gCell.m_bronze.SetActive(false);
        if (go != null)
        {
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Shows coins, plus a box when one dropped, for the current level's config.
    /// </summary>
    private void ShowBoxPanel()
    {
        if (levelUpEffect != null)
        {
            GameObject.Destroy(levelUpEffect);
        }
        WhitchChildPanelShow(m_boxPanel);
        cfg.LevelCfg curConfig = cfg.LevelCfg.Get(RoleMgr.Ins.BattleLevel);
        if (curConfig == null)
        {
            curConfig = cfg.LevelCfg.Get(cfg.LevelCfg.GetAllList().Count);
        }
        // rankGold is indexed by myEndRank - 1, so rank 1 reads rankGold[0]. myEndRank must be
        // between 1 and rankGold.Count.
        List<int> rankGold = curConfig.rankGold;
        // A DropBoxId of -1 shows the coins-only layout.
        if (Singleton<BoxMgr>.Ins.DropBoxId == -1)
        {
            m_onlyGetCoin.SetActive(true);
            m_boxAndCoin.SetActive(false);
            SetLabelText(txt_onlyCoinCoinNum, rankGold[myEndRank-1]);
        }
        else
        {
            m_onlyGetCoin.SetActive(false);
            m_boxAndCoin.SetActive(true);
            SetLabelText(txt_boxCoinNum, rankGold[myEndRank - 1] );
            cfg.BoxCfg boxConfig = cfg.BoxCfg.Get(Singleton<BoxMgr>.Ins.DropBoxId);
            SetLabelText(txt_getBoxName, Utils.GetString(221) + boxConfig.name);

            // The box animation loads asynchronously and is parented under m_boxIcon2 while
            // keeping its local transform. It is scaled by 100, plays "born" once, and is stored
            // in boxGo for onHide to destroy.
            ResMgr.Ins.CreateFromAB("other/" + boxConfig.animation + ".ab", null, (go) =>
            {
                go.transform.SetParent(m_boxIcon2.transform, false);
                go.transform.localScale = new Vector2(100, 100);
                DragonBones.UnityArmatureComponent animator = go.GetComponent<DragonBones.UnityArmatureComponent>();
                animator.animation.Play("born",1);
                go.transform.GetComponent<RenderQueueFixerInUIForParticle>().StartSetting();

                EffectMgr.Ins.PlayEffect("effect/xiangzixialuo_01.ab", m_plane.transform);
                boxGo = go;
            });
        }
        // Same one-second delay before continuing as on the rank panel.
        ClickListener.Get(btn_boxContinue).onClick = null;
        Invoke("AddCloseEvent", 1f);
    }

    /// <summary>
    /// Arms both continue buttons at once, whichever panel scheduled it: box continues to photos
    /// and rank continues to box.
    /// </summary>
    void AddCloseEvent()
    {
        ClickListener.Get(btn_boxContinue).onClick = go => { ShowPhotoPanel(); };
        ClickListener.Get(btn_rankPanelContinue).onClick = go => { ShowBoxPanel(); };
    }

    /// <summary>
    /// 判断玩家排名
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    public int SortPlayerRankByArea(Player p1, Player p2)
    {

        if (p2.HomeCellNum != p1.HomeCellNum)
        {
            return p2.HomeCellNum - p1.HomeCellNum;
        }
        else
        {
            if (p2.KillNum != p1.KillNum)
            {
                return p2.KillNum - p1.KillNum;
            }
        }
        return 0;
    }

    #region ui赋值

    /// <summary>
    /// These references are filled in Awake from fixed slots of GameObjectData.GameObjects.
    /// </summary>
    GameObject m_battleEnd;
    GameObject m_firstPanel;
    GameObject txt_firstName;
    GameObject m_firstHead;
    GameObject m_bestTeamPanel;
    GameObject txt_player1Name;
    GameObject m_player1Head;
    GameObject txt_player2Name;
    GameObject m_player2Head;
    GameObject m_rewardPanel;
    GameObject txt_rank;
    GameObject txt_area;
    GameObject txt_killNum;
    GameObject txt_gameTime;
    GameObject txt_rewardCoinNum;
    GameObject m_boxPic;
    GameObject txt_noBox;
    GameObject btn_showReward;
    GameObject btn_rewardPanelContinue;
    GameObject m_rankPic;
    GameObject txt_myRank;
    GameObject btn_showRank;
    GameObject btn_rankPanelContinue;
    GameObject m_finishPanel;
    GameObject btn_rankToMainPanel;
    GameObject scp_rank;
    GBattleRankCell m_cell;
    GBattleMyRankCell m_myRank;
    GameObject m_rankPanel;
    GameObject btn_playAgain;
    GameObject btn_toMainPanel;
    GameObject btn_showFinishInfo;
    GameObject m_boxIcon;
    GameObject m_boxPanel;
    GameObject btn_boxContinue;
    GameObject m_boxIcon2;
    /// <summary>
    /// Star slots; each has a child named "star" that is toggled as the filled marker.
    /// </summary>
    private GameObject[] m_star;
    private GameObject m_starObj;
    private GameObject txt_starNum; 

    private GameObject m_plane;
    private GameObject m_photo;
    private GameObject btn_photoCoutinue;
    private GameObject btn_showPhoto;
    private GameObject m_photoRight;
    private GameObject m_photoLeft;
    private GameObject btn_prePhoto;
    private GameObject btn_nextPhoto;
    private GameObject btn_careLeft;
    private GameObject btn_careRight;
    private GameObject txt_leftName;
    private GameObject txt_rightName;
    private GameObject m_caredLeft;
    private GameObject m_caredRight;

    private GameObject m_rankDown;
    private GameObject m_rankUp;

    GameObject txt_changeStarDes;
    GameObject txt_changeStarNum;
    GameObject m_changeStarDes;

    GameObject m_boxAndCoin;
    GameObject m_onlyGetCoin;
    GameObject txt_boxCoinNum;
    GameObject txt_onlyCoinCoinNum;
    GameObject txt_getBoxName;

    /// <summary>
    /// Binds every UI reference by position in GameObjectData, so reordering that list breaks the
    /// mapping. Slot 36 supplies both the star list and its container; the two row slots get their
    /// cell components added if missing. The view registers with ViewMgr last.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GameObjectData data = this.gameObject.GetComponent<GameObjectData>();
        m_battleEnd = data.GameObjects[0].gameObject;
        m_firstPanel = data.GameObjects[1].gameObject;
        txt_firstName = data.GameObjects[2].gameObject;
        m_firstHead = data.GameObjects[3].gameObject;
        m_bestTeamPanel = data.GameObjects[4].gameObject;
        txt_player1Name = data.GameObjects[5].gameObject;
        m_player1Head = data.GameObjects[6].gameObject;
        txt_player2Name = data.GameObjects[7].gameObject;
        m_player2Head = data.GameObjects[8].gameObject;
        m_rewardPanel = data.GameObjects[9].gameObject;
        txt_rank = data.GameObjects[10].gameObject;
        txt_area = data.GameObjects[11].gameObject;
        txt_killNum = data.GameObjects[12].gameObject;
        txt_gameTime = data.GameObjects[13].gameObject;
        txt_rewardCoinNum = data.GameObjects[14].gameObject;
        m_boxPic = data.GameObjects[15].gameObject;
        txt_noBox = data.GameObjects[16].gameObject;
        btn_showReward = data.GameObjects[17].gameObject;
        btn_rewardPanelContinue = data.GameObjects[18].gameObject;
        m_rankPic = data.GameObjects[19].gameObject;
        txt_myRank = data.GameObjects[20].gameObject;
        btn_showRank = data.GameObjects[21].gameObject;
        btn_rankPanelContinue = data.GameObjects[22].gameObject;
        m_finishPanel = data.GameObjects[23].gameObject;
        btn_rankToMainPanel = data.GameObjects[24].gameObject;
        scp_rank = data.GameObjects[25].gameObject;
        m_cell = View.AddComponentIfNotExist<GBattleRankCell>(data.GameObjects[26].gameObject);
        m_myRank = View.AddComponentIfNotExist<GBattleMyRankCell>(data.GameObjects[27].gameObject);
        m_rankPanel = data.GameObjects[28].gameObject;
        btn_playAgain = data.GameObjects[29].gameObject;
        btn_toMainPanel = data.GameObjects[30].gameObject;
        btn_showFinishInfo = data.GameObjects[31].gameObject;
        m_boxIcon = data.GameObjects[32].gameObject;
        m_boxPanel = data.GameObjects[33].gameObject;
        btn_boxContinue = data.GameObjects[34].gameObject;
        m_boxIcon2 = data.GameObjects[35].gameObject;
        m_star = data.GameObjects[36].gameObject.GetComponent<UIGameObjectList>().objects;
        m_starObj = data.GameObjects[36].gameObject;
        txt_starNum = data.GameObjects[37].gameObject;
        m_plane = data.GameObjects[38].gameObject;
        m_photo = data.GameObjects[39].gameObject;
        btn_photoCoutinue = data.GameObjects[40].gameObject;
        btn_showPhoto = data.GameObjects[41].gameObject;
        m_photoRight = data.GameObjects[42].gameObject;
        m_photoLeft = data.GameObjects[43].gameObject;
        btn_prePhoto = data.GameObjects[44].gameObject;
        btn_nextPhoto = data.GameObjects[45].gameObject;
        btn_careLeft = data.GameObjects[46].gameObject;
        btn_careRight = data.GameObjects[47].gameObject;
        txt_leftName = data.GameObjects[48].gameObject;
        txt_rightName = data.GameObjects[49].gameObject;
        m_caredLeft = data.GameObjects[50].gameObject;
        m_caredRight = data.GameObjects[51].gameObject;
        m_rankDown = data.GameObjects[52].gameObject;
        m_rankUp = data.GameObjects[53].gameObject;
        txt_changeStarDes = data.GameObjects[54].gameObject;
        txt_changeStarNum = data.GameObjects[55].gameObject;
        m_changeStarDes = data.GameObjects[56].gameObject;
        m_boxAndCoin = data.GameObjects[57].gameObject;
        m_onlyGetCoin = data.GameObjects[58].gameObject;
        txt_boxCoinNum = data.GameObjects[59].gameObject;
        txt_onlyCoinCoinNum = data.GameObjects[60].gameObject;
        txt_getBoxName = data.GameObjects[61].gameObject;
        ViewMgr.Ins.addView(this);
    }
    #endregion


}
