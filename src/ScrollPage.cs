/*
 * Pages a scroll view: each child of its content (the ScrollRect's content, or this object) is one
 * page as wide as this view. ChangePage moves the content to a page and calls PageChangeAction; a
 * swipe of more than DragDistance turns to the next or previous page. Starts on the first page.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollPage : MonoBehaviour, IEndDragHandler
{
    private const float DragDistance = 50f;
    public Action PageChangeAction;

    public int CurrentPageIndex { get; private set; }

    public int PageCount
    {
        get { return Content.childCount; }
    }

    private Transform Content
    {
        get
        {
            ScrollRect scrollRect = GetComponent<ScrollRect>();
            return scrollRect != null && scrollRect.content != null ? scrollRect.content : transform;
        }
    }

    private void Start()
    {
        ChangePage(CurrentPageIndex);
    }

    public void ChangePage(int index)
    {
        if (PageCount == 0)
            return;
        CurrentPageIndex = Math.Min(Math.Max(index, 0), PageCount - 1);
        RectTransform content = Content as RectTransform;
        RectTransform view = transform as RectTransform;
        if (content != null && view != null && content != view)
            content.anchoredPosition = new Vector2(-CurrentPageIndex * view.rect.width, content.anchoredPosition.y);
        if (PageChangeAction != null)
            PageChangeAction();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        float dx = eventData.position.x - eventData.pressPosition.x;
        if (dx < -DragDistance)
            ChangePage(CurrentPageIndex + 1);
        else if (dx > DragDistance)
            ChangePage(CurrentPageIndex - 1);
    }
}
