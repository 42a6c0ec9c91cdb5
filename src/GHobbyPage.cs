/*
 * Shows a vertical list with one row per configured InterestType and builds it one category per
 * frame. SetData or a change message resets the counters and sets _isSet; Update then calls
 * SetData(int) for each category in turn, and when the last is done SetOthre hides unused rows and
 * sizes the content. Rows are pooled in gMyHobbyItemList and stacked by the line count each
 * GMyHobbyItem returns. For the owner every category appears and clicking opens ChangeHobbyPanel;
 * for others only categories present in the data are shown.
 */
using cfg;
using gs.rolespace.msg;
using System.Collections.Generic;
using UnityEngine;

public class GHobbyPage : MonoBehaviour
{
    bool _isOwn;
    /// <summary>
    /// Interest data by category id; replaced whole by SetData and patched one category at a time
    /// by SChangeInteresthandle.
    /// </summary>
    Dictionary<int, Interests> InterestsDic = new Dictionary<int, Interests>();
    RectTransform _contentRect;

    List<InterestType> _interests;
    List<GMyHobbyItem> gMyHobbyItemList = new List<GMyHobbyItem>();

    /// <summary>
    /// Running count of lines laid out; row positions and content height multiply it by 70.
    /// </summary>
    float _tempY;
    /// <summary>
    /// _i walks _interests one per Update; _j is the next pooled row and lags behind _i when
    /// categories are skipped.
    /// </summary>
    int _i;
    int _j;
    int _count;
    bool _isSet;

    public GMyHobbyItem m_cell;
    public GameObject m_content;
    public GameObject scp_hobby;
    public GameObject txt_no_hobby;

    public void onInit()
    {
        _contentRect = m_content.GetComponent<RectTransform>();
        _interests = InterestType.GetAllList();

        m_cell.gameObject.SetActive(false);
    }

    public void onShow()
    {
        SOpenInterest.handler += SOpenInterestHandle;
        SChangeInterest.handler += SChangeInteresthandle;
    }

    public void onHide()
    {
        SOpenInterest.handler -= SOpenInterestHandle;
        SChangeInterest.handler -= SChangeInteresthandle;
        _contentRect.transform.localPosition = new Vector3(_contentRect.transform.localPosition.x, 0);
        Clear();
    }

    void SOpenInterestHandle(SOpenInterest s)
    {
        SetData(s.insAll);
    }

    public void SetData(Dictionary<int, Interests> insAll)
    {
        InterestsDic = insAll;
        // The empty text appears only when viewing someone else's data and that data is null or
        // empty.
        txt_no_hobby.SetActive(!_isOwn && (InterestsDic == null || InterestsDic.Count <= 0));
        Clear();
        _isSet = true;
    }

    void SChangeInteresthandle(SChangeInterest s)
    {
        Interests interests;
        // A change for a category not yet present adds an entry before replacing its set, then the
        // whole list is rebuilt over the next frames.
        if (!InterestsDic.TryGetValue(s.insType, out interests))
        {
            interests = new Interests();
            InterestsDic.Add(s.insType, interests);
        }
        interests.ins = s.ins;
        Clear();
        _isSet = true;
    }

    public void SetData(int i)
    {
        // Others' categories missing from the data are skipped without using a row, so _j does not
        // advance.
        if (!_isOwn && !InterestsDic.ContainsKey(_interests[i].id))
        {
            return;
        }

        GMyHobbyItem item;
        // Reuses the _j-th pooled row, or clones m_cell under the same parent once the pool is
        // used up.
        if (_j >= gMyHobbyItemList.Count)
        {
            GameObject a = Object.Instantiate(m_cell.gameObject) as GameObject;
            a.transform.parent = m_cell.transform.parent;
            a.transform.localScale = Vector3.one;
            item = a.GetComponent<GMyHobbyItem>();
            gMyHobbyItemList.Add(item);
        }
        else
        {
            item = gMyHobbyItemList[_j];
        }
        item.gameObject.SetActive(true);
        // Row top is at -_tempY * 70; after rows of 1 and 2 lines _tempY is (1+1)+(2+1)=5, so the
        // third row sits at y -350.
        item.transform.localPosition = new Vector3(0, -_tempY * 70);
        Interests interest;
        InterestsDic.TryGetValue(_interests[i].id, out interest);
        int index = i;
        ClickListener.Get(item.gameObject).onClick = o =>
        {
            if (_isOwn)
            {
                ChangeHobbyPanel.HobbyParam a = new ChangeHobbyPanel.HobbyParam();
                a.type = _interests[index].id;
                if (interest == null || interest.ins == null)
                {
                    a.hobbys = new HashSet<int>();
                }
                else
                {
                    a.hobbys = interest.ins;
                }
                ViewMgr.Ins.ShowView<ChangeHobbyPanel>(a);
            }
        };
        // SetItem returns the lines the row used; the extra 1 leaves one line of gap below it.
        _tempY += item.SetItem(_interests[i], interest) + 1;
        ++_j;
    }

    public void SetOthre()
    {
        while (_j < gMyHobbyItemList.Count)
        {
            gMyHobbyItemList[_j].gameObject.SetActive(false);
            _j++;
        }
        // Content height is the laid-out lines times 70 plus 40.
        _contentRect.sizeDelta = new Vector2(_contentRect.sizeDelta.x, _tempY * 70 + 40);
    }

    public void SetIsOwn(bool isown)
    {
        _isOwn = isown;
    }

    void Update()
    {
        if (!_isSet)
        {
            return;
        }
        // Lays out one category per frame; reaching the end of _interests stops the build and
        // hides leftover rows.
        SetData(_i++);
        if (_i >= _interests.Count)
        {
            _isSet = false;
            SetOthre();
        }
    }

    /// <summary>
    /// Resets the counters and hides pooled rows without destroying them; callers set _isSet
    /// afterwards to restart the build.
    /// </summary>
    void Clear()
    {
        _tempY = 0;
        _i = 0;
        _j = 0;
        _count = 0;
        _isSet = false;
        for (int i = 0, len = gMyHobbyItemList.Count; i < len; i++)
        {
            gMyHobbyItemList[i].gameObject.SetActive(false);
        }
    }

    private void Awake()
    {
        // Fields are found by fixed child paths, so renaming or moving those children breaks the
        // lookup.
        this.m_cell = View.AddComponentIfNotExist<GMyHobbyItem>(transform.Find("scp_hobby/m_content/m_cell").gameObject);
        this.m_content = transform.Find("scp_hobby/m_content").gameObject;
        this.scp_hobby = transform.Find("scp_hobby").gameObject;
        this.txt_no_hobby = transform.Find("txt_no_hobby").gameObject;
    }
}
