/*
 * Shows the battle zone for a given level and lets the player page through every BattleLevelCfg
 * entry with left and right arrows. onShow finds the level's zone by matching config names. It
 * stores that zone both as the player's own zone and as the page now shown; the arrows then move
 * only the shown page. Each page change runs SetData and then SetBtns, which redraw the title,
 * icon, star row and name, and hide whichever arrow sits at an end of the range.
 */
using System;
using System.Collections.Generic;
using cfg;
using UnityEngine;
using UnityEngine.UI;

public class BattleLevelInfoPanel : View
{

    #region 组件
    private GameObject m_gBgImage;
    private GameObject m_battle_icon;
    private GameObject[] m_battle_level_root;
    private GameObject m_battle_level_rootObj;
    private GameObject btn_left;
    private GameObject btn_right;
    private GameObject txt_battle_level_name;
    private GameObject m_battle_level_text_root;
    private GameObject txt_battle_level;
    private GameObject txt_title;
    #endregion
    private int _level;
    /// <summary>
    /// 1-based index of the zone the shown level belongs to. It is fixed for each show and decides
    /// which pages count as reached.
    /// </summary>
    private int _currentBattleLevel;
	/// <summary>
	/// 1-based index of the zone page now on screen. The arrow handlers keep it within
	/// 1.._levelMax.
	/// </summary>
	private int _currentLevel;
    private int _levelMax;
    private int _currentBattleLevelStarNum;
    private List<BattleLevelCfg> _battleLevelCfgList;
    
    #region 初始化
    protected override void onInit()
    {
        _battleLevelCfgList = cfg.BattleLevelCfg.GetAllList();
        _levelMax = _battleLevelCfgList.Count;
        UIEventListener.Get(m_gBgImage).onClick = Close;
        UIEventListener.Get(btn_left).onClick = OnLeft;
        UIEventListener.Get(btn_right).onClick = Onright;
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // The param must be a boxed int. A level past the end of the LevelCfg table is clamped to
        // its last entry.
        _level = (int) param;
        if (_level > LevelCfg.GetAllList().Count)
        {
            _level = LevelCfg.GetAllList().Count;
        }

        //认定的选中
        LevelCfg cfg = LevelCfg.Get(_level);
        //当前战场等级的星
        _currentBattleLevelStarNum = cfg.star;
        //当前战区
        for (int i=0;i < _battleLevelCfgList.Count; i++)
        {
            // Zones are matched by name, not by id. If several entries share the name, the last
            // one wins; with no match, both indices keep their previous values.
            if (cfg.name == _battleLevelCfgList[i].name)
            {
                _currentBattleLevel = i + 1;
                _currentLevel = i + 1;
            }
        }
        
        SetData();
        SetBtns();
    }

    private void Close(GameObject go)
    {
        Hide();
    }

    private void OnLeft(GameObject go)
    {
        if (_currentLevel == 1)
        {
            return;
        }
        _currentLevel--;

        SetData();
        SetBtns();
    }

    private void Onright(GameObject go)
    {
        if (_currentLevel == _levelMax)
        {
            return;
        }
        _currentLevel++;

        SetData();
        SetBtns();
    }

    private void SetBtns()
    {
        // The left arrow is hidden on page 1 and the right arrow on page _levelMax. With a single
        // zone, both are hidden.
        btn_right.SetActive(_currentLevel != _levelMax);
        btn_left.SetActive(_currentLevel != 1);
    }
    
    private void SetData()
    {
        // The title uses string 169 when the shown page is the player's own zone and string 170
        // for any other page.
        View.SetLabelText(txt_title, Utils.GetString(_currentBattleLevel == _currentLevel ? 169 : 170));
        //战区
        SetBattleLevel(_currentLevel, _currentBattleLevelStarNum, txt_battle_level, m_battle_level_root, m_battle_icon, m_battle_level_text_root, txt_battle_level_name);
    }
    
    /// <summary>
    /// starNum is always the star count of the player's own level, even when another page is shown.
    /// Above 7 stars the row collapses to one icon and the extra text root is shown; otherwise the
    /// row has cfg.starMax slots, placed by GameConst.culcPos with spacing 40. A slot's fill child
    /// is lit for every slot of an earlier zone. In the player's own zone only the last starNum
    /// slots are lit: with 5 positions and starNum 2, slots 3 and 4. Later zones stay unlit.
    /// </summary>
    public void SetBattleLevel(int level,int starNum, GameObject levelTxt, GameObject[] icons, GameObject icon, GameObject root, GameObject levelNameTxt)
    {
        // This runs before the null check, so an unknown level still toggles the root.
        root.SetActive(starNum > 7);
        BattleLevelCfg cfg = BattleLevelCfg.Get(level);
        if (cfg == null)
        {
            return;
        }

        View.SetTexture(icon, "texture/" + cfg.icon);
        int lastingTime;

        if (starNum > 7)
        {
	        lastingTime = 1;
            View.SetLabelText(levelTxt, lastingTime);
        }
        else
        {
	        lastingTime = cfg.starMax;
        }

        float[] posList = new float[] { };
        posList = GameConst.culcPos(lastingTime, 40);
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i].SetActive(i < lastingTime);
            // Slots beyond the returned positions are only toggled, never moved or filled.
            if (i < posList.Length)
            {
                icons[i].transform.localPosition = new Vector3(posList[i], 0, 0);
                icons[i].transform.GetChild(0).gameObject.SetActive(level < _currentBattleLevel
                    || ((level == _currentBattleLevel) && !(i < posList.Length - starNum)));
            }
        }
        
        if (levelNameTxt)
        {
            View.SetLabelText(levelNameTxt, cfg.name);
        }
    }
    #endregion

    #region 界面交互

    #endregion

    protected override void Awake()
    {
        base.Awake();
        // Widgets are taken from GameObjectData by position, so this order must match the prefab's
        // list. Entry 2 supplies both the star slot array and its parent.
        GameObjectData data = this.gameObject.GetComponent<GameObjectData>();
        this.m_gBgImage = data.GameObjects[0].gameObject;
        this.m_battle_icon = data.GameObjects[1].gameObject;
        this.m_battle_level_root = data.GameObjects[2].gameObject.GetComponent<UIGameObjectList>().objects;
        this.m_battle_level_rootObj = data.GameObjects[2].gameObject;
        this.btn_left = data.GameObjects[3].gameObject;
        this.btn_right = data.GameObjects[4].gameObject;
        this.txt_battle_level_name = data.GameObjects[5].gameObject;
        this.m_battle_level_text_root = data.GameObjects[6].gameObject;
        this.txt_battle_level = data.GameObjects[7].gameObject;
        this.txt_title = data.GameObjects[8].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
