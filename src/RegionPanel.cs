/*
 * Lets the user pick a province, city and county from three scroll lists built from the Area
 * config tables, then returns the chosen names through a callback. The panel keeps the choice as
 * config ids in _area. onShow turns the incoming names into ids, and SetData fills the three lists
 * and scrolls each one to the current choice. A click on a row narrows the lists below it to that
 * row's children and redraws. Confirm turns the ids back into names and calls the callback, while
 * reset clears the ids and rebuilds from the first entries.
 */
using cfg;
using gs.rolespace.msg;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RegionPanel : View
{
    private UIScrollPanel _provinceScp;
    private UIScrollPanel _cityScp;
    private UIScrollPanel _countryScp;
    private ChangeInfoPanel.CallBack _callBack;
    private GameObject scp_province;
    private GRegionItem m_cell;
    private GameObject scp_city;
    private GRegionItem m_cell_0;
    private GameObject scp_country;
    private GRegionItem m_cell_1;
    private GameObject btn_resert;
    private GameObject btn_confirm;
    private GameObject m_bg;
    /// <summary>选中的省份id</summary>
    private AreaId _area = new AreaId();
    private List<Area_ProvinceCfg> _ProvinceCfgList = new List<Area_ProvinceCfg>();
    private List<Area_CityCfg> _cityCfgList = new List<Area_CityCfg>();
    private List<Area_CountyCfg> _countryCfgList = new List<Area_CountyCfg>();

    protected override void onInit()
    {
        _ProvinceCfgList = cfg.Area_ProvinceCfg.GetAllList();
        _provinceScp = scp_province.GetComponent<UIScrollPanel>();
        _cityScp = scp_city.GetComponent<UIScrollPanel>();
        _countryScp = scp_country.GetComponent<UIScrollPanel>();

        m_cell_0.gameObject.SetActive(false);
        m_cell_1.gameObject.SetActive(false);
        m_cell.gameObject.SetActive(false);

        UIEventListener.Get(m_bg).onClick = OnClickClose;
        UIEventListener.Get(btn_confirm).onClick = OnClickConfirm;
        UIEventListener.Get(btn_resert).onClick = OnClickResert;
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // param must be a dictionary with Area and callback keys. A null param or a missing key
        // throws before the panel fills.
        var data = param as Dictionary<string, System.Object>;
        var area = data["Area"] as Area;
        SetProvice(area);
        _callBack = data["callback"] as ChangeInfoPanel.CallBack;
        SetData();
    }

    /// <summary>
    /// Matches names to ids one level at a time, each level limited to children of the id found
    /// just above it. A name with no match leaves that field at its previous value.
    /// </summary>
    void SetProvice(Area area)
    {
        for (int i = 0; i < _ProvinceCfgList.Count; i++)
        {
            if (_ProvinceCfgList[i].name == area.province)
            {
                _area.province = _ProvinceCfgList[i].id;
                break;
            }
        }
        var cities = Area_CityCfg.GetAllList();
        for (int i = 0; i < cities.Count; i++)
        {
            if (cities[i].name == area.city && cities[i].parentId == _area.province)
            {
                _area.city = cities[i].id;
                break;
            }
        }
        var counties = Area_CountyCfg.GetAllList();
        for (int i = 0; i < counties.Count; i++)
        {
            if (counties[i].name == area.county && counties[i].parentId == _area.city)
            {
                _area.county = counties[i].id;
                break;
            }
        }
    }

    void OnClickClose(GameObject go)
    {
        Hide();
    }
    void OnClickConfirm(GameObject go)
    {
        if (_callBack != null)
        {
            var area = new Area();
            // City and county fall back to an empty name when their id has no config row, as
            // happens with id 0 from an empty list.
            area.province = Area_ProvinceCfg.Get(_area.province).name;
            var city = Area_CityCfg.Get(_area.city);
            area.city = city != null ? city.name : string.Empty;
            var county = Area_CountyCfg.Get(_area.county);
            area.county = county != null ? county.name : string.Empty;
            _callBack(area);
        }
        Hide();
    }
    void OnClickResert(GameObject go)
    {
        // A fresh AreaId has all ids at zero, so SetData takes its first-time branch.
        _area = new AreaId();
        SetData();
    }

    /// <summary>省级菜单开始初始选择</summary>
    void ChooseProvinceCity()
    {
        _provinceScp.Reset(_ProvinceCfgList.Count, InitPrivinceItemCallBack);
    }
    /// <summary>市级菜单开始选择</summary>
    void ChooseCity(int id)
    {
        _cityCfgList.Clear();
        var ls = cfg.Area_CityCfg.GetAllList();
        for (int i = 0, cnt = ls.Count; i < cnt; ++i)
        {
            if (ls[i].parentId == id) _cityCfgList.Add(ls[i]);
        }
        if (_cityCfgList.Count > 0)
        {
            // Only the first and last ids of the filtered list are compared. For example, with
            // cities 101 to 105, a current city of 103 is kept and a current city of 201 becomes
            // 101.
            if (_cityCfgList[0].id > _area.city || _area.city > _cityCfgList[_cityCfgList.Count - 1].id)
            {
                _area.city = _cityCfgList[0].id;
            }
        }
        else
        {
            // A province with no cities sets city to 0. A following ChooseCountry(_area.city) then
            // looks for counties under parent 0.
            _area.city = 0;
        }
        _cityScp.Clear();
        _cityScp.Reset(_cityCfgList.Count, InitCityItemCallBack);
    }
    /// <summary>区级菜单开始选择</summary>
    void ChooseCountry(int id)
    {
        _countryCfgList.Clear();
        var ls = cfg.Area_CountyCfg.GetAllList();
        for (int i = 0, cnt = ls.Count; i < cnt; ++i)
        {
            if (ls[i].parentId == id) _countryCfgList.Add(ls[i]);
        }
        if (_countryCfgList.Count > 0)
        {
            if (_countryCfgList[0].id > _area.county || _area.county > _countryCfgList[_countryCfgList.Count - 1].id)
            {
                _area.county = _countryCfgList[0].id;
            }
        }
        else
        {
            _area.county = 0;
        }
        _countryScp.Clear();
        _countryScp.Reset(_countryCfgList.Count, InitCountryItemCallBack);
    }

    /// <summary>省级菜单回调</summary>
    void InitPrivinceItemCallBack(GameObject cell, int index)
    {
        GRegionItem item = cell.GetComponent<GRegionItem>();
        var Area_ProvinceCfg = _ProvinceCfgList[index];
        View.SetLabelText(item.txt_name, Area_ProvinceCfg.name);
        item.m_select.SetActive(_area.province == Area_ProvinceCfg.id);

        // Cities are filtered before province is updated, and counties then use the city that
        // ChooseCity just settled on. ResetNoPos then redraws the rows so m_select follows the new
        // province.
        ClickListener.Get(cell).onClick = (o) =>
        {
            ChooseCity(Area_ProvinceCfg.id);
            ChooseCountry(_area.city);

            _area.province = Area_ProvinceCfg.id;
            _provinceScp.ResetNoPos(_ProvinceCfgList.Count, InitPrivinceItemCallBack);
        };
    }
    /// <summary>市级菜单回调</summary>
    void InitCityItemCallBack(GameObject cell, int index)
    {
        GRegionItem item = cell.GetComponent<GRegionItem>();
        var Area_CityCfg = _cityCfgList[index];
        View.SetLabelText(item.txt_name, Area_CityCfg.name);
        item.m_select.SetActive(_area.city == Area_CityCfg.id);

        // A city click rebuilds only the county list below it.
        ClickListener.Get(cell).onClick = (o) =>
        {
            ChooseCountry(Area_CityCfg.id);

            _area.city = Area_CityCfg.id;
            _cityScp.ResetNoPos(_cityCfgList.Count, InitCityItemCallBack);
        };
    }
    /// <summary>区级菜单回调</summary>
    void InitCountryItemCallBack(GameObject cell, int index)
    {
        GRegionItem item = cell.GetComponent<GRegionItem>();
        var Area_CountyCfg = _countryCfgList[index];
        View.SetLabelText(item.txt_name, Area_CountyCfg.name);
        item.m_select.SetActive(_area.county == Area_CountyCfg.id);

        ClickListener.Get(cell).onClick = (o) =>
        {
            _area.county = Area_CountyCfg.id;
            _countryScp.ResetNoPos(_countryCfgList.Count, InitCountryItemCallBack);
        };
    }

    void SetData()
    {

        // This branch runs on the first show or after a reset. province is bumped from 0 to 1 so
        // later calls take the else branch. The city and county lists are built from the first
        // province and the first city, or from parent -1 when a list is empty.
        if (_area.province == 0)
        {
            _area.province++;
            ChooseProvinceCity();
            if (_ProvinceCfgList.Count > 0)
            {
                ChooseCity(_ProvinceCfgList[0].id);
            }
            else
            {
                ChooseCity(-1);
            }
            if (_cityCfgList.Count > 0)
            {
                ChooseCountry(_cityCfgList[0].id);
            }
            else
            {
                ChooseCountry(-1);
            }
        }
        else
        {
            // Otherwise, each list is built around the stored ids and scrolled to the row that
            // holds them. If a stored id is not in its list, MoveTo is not called for that list.
            ChooseProvinceCity();
            for (int i = 0; i < _ProvinceCfgList.Count; i++)
            {
                if (_area.province == _ProvinceCfgList[i].id)
                {
                    _provinceScp.MoveTo(i);
                    break;
                }
            }
            ChooseCity(_area.province);
            for (int i = 0; i < _cityCfgList.Count; i++)
            {
                if (_area.city == _cityCfgList[i].id)
                {
                    _cityScp.MoveTo(i);
                    break;
                }
            }
            ChooseCountry(_area.city);
            for (int i = 0; i < _countryCfgList.Count; i++)
            {
                if (_area.county == _countryCfgList[i].id)
                {
                    _countryScp.MoveTo(i);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Holds the chosen config ids for the three levels, and all of them start at zero.
    /// </summary>
    public class AreaId
    {
        public int city;
        public int province;
        public int county;
    }

    #region UI
    protected override void Awake()
    {
        base.Awake();

        GameObjectData gameObjectComponent = gameObject.GetComponent<GameObjectData>();

        // Slots 1, 3 and 5 are row templates that get a GRegionItem added if missing, and onInit
        // hides them.
        scp_province = gameObjectComponent.GameObjects[0].gameObject;
        m_cell = View.AddComponentIfNotExist<GRegionItem>(gameObjectComponent.GameObjects[1].gameObject);
        scp_city = gameObjectComponent.GameObjects[2].gameObject;
        m_cell_0 = View.AddComponentIfNotExist<GRegionItem>(gameObjectComponent.GameObjects[3].gameObject);
        scp_country = gameObjectComponent.GameObjects[4].gameObject;
        m_cell_1 = View.AddComponentIfNotExist<GRegionItem>(gameObjectComponent.GameObjects[5].gameObject);
        btn_resert = gameObjectComponent.GameObjects[6].gameObject;
        btn_confirm = gameObjectComponent.GameObjects[7].gameObject;
        m_bg = gameObjectComponent.GameObjects[8].gameObject;

        ViewMgr.Ins.addView(this);
    }

    #endregion
}
