/*
 * A scrolled list built from one template cell: the first child of the ScrollRect's content (or of
 * this object when it has no ScrollRect), kept inactive. Reset(count, ...) shows count copies of
 * the template in the content, named <template><index>, creating the missing ones and hiding the
 * rest, then calls onInitCell(cell, index) for each. The optional onResetCell runs on every shown
 * cell before that, to clear what an earlier fill left on it. Dragging the list fills the shown
 * cells again with the last onInitCell, as cells are filled when they scroll into view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIScrollPanel : MonoBehaviour, IEndDragHandler
{
    private Transform _content;
    private GameObject _template;
    private readonly List<GameObject> _cells = new List<GameObject>();
    private int _count;
    private Action<GameObject, int> _onInitCell;

    private void FindTemplate()
    {
        if (_template != null)
            return;
        ScrollRect scrollRect = GetComponent<ScrollRect>();
        _content = scrollRect != null && scrollRect.content != null ? scrollRect.content : transform;
        _template = _content.GetChild(0).gameObject;
        _template.SetActive(false);
    }

    /// <summary>
    /// 重新填充并回到列表开头
    /// </summary>
    public void Reset(int count, Action<GameObject, int> onInitCell, Action<GameObject> onResetCell = null)
    {
        ResetNoPos(count, onInitCell, onResetCell);
        MoveTo(0);
    }

    /// <summary>
    /// 重新填充，保持滚动位置
    /// </summary>
    public void ResetNoPos(int count, Action<GameObject, int> onInitCell, Action<GameObject> onResetCell = null)
    {
        FindTemplate();
        _count = Math.Max(count, 0);
        for (int i = 0; i < _count; i++)
        {
            if (i == _cells.Count)
                _cells.Add(CreateCell(i));
            _cells[i].SetActive(true);
            if (onResetCell != null)
                onResetCell(_cells[i]);
        }
        for (int i = _count; i < _cells.Count; i++)
            _cells[i].SetActive(false);
        UpdateAllCell(onInitCell);
    }

    private GameObject CreateCell(int index)
    {
        GameObject cell = Instantiate(_template);
        cell.name = _template.name + index;
        cell.transform.SetParent(_content, false);
        return cell;
    }

    /// <summary>
    /// 滚动到列表末尾
    /// </summary>
    public void ResetEnd()
    {
        MoveTo(_count - 1);
    }

    public void Clear()
    {
        _count = 0;
        foreach (GameObject cell in _cells)
            cell.SetActive(false);
    }

    /// <summary>
    /// 滚动到第 index 个条目（按模板条目的高度）
    /// </summary>
    public void MoveTo(int index)
    {
        RectTransform content = _content as RectTransform;
        RectTransform cell = _template == null ? null : _template.transform as RectTransform;
        if (content == null || cell == null)
            return;
        content.anchoredPosition = new Vector2(content.anchoredPosition.x, Math.Max(index, 0) * cell.rect.height);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        UpdateAllCell(_onInitCell);
    }

    public void UpdateAllCell(Action<GameObject, int> onInitCell)
    {
        if (onInitCell == null)
            return;
        _onInitCell = onInitCell;
        for (int i = 0; i < _count; i++)
            onInitCell(_cells[i], i);
    }
}
