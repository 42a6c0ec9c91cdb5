/*
 * Queues non-empty item drops and shows the head of the queue in GainPanel; closing that panel
 * removes it and shows the next drop.
 */
using gs.drop.msg;
using System.Collections.Generic;
using UnityEngine;
public class GainMgr : Singleton<GainMgr>
{
    private Queue<DropDetail> queue = new Queue<DropDetail>();
    public void Add(DropDetail dropDetail)
    {
        if (!Singleton<DropMgr>.Ins.isEmpty(dropDetail))
        {
            queue.Enqueue(dropDetail);
            // Passing null removes nothing and just shows the current head.
            ClosePanel(null);
        }
    }
    public void ClosePanel(DropDetail dropDeate)
    {
        if (queue.Count > 0 && queue.Peek() == dropDeate)
            queue.Dequeue();
        if (queue.Count > 0)
            ViewMgr.Ins.ShowView<GainPanel>(queue.Peek(), false);
    }
    public void ClearPanel()
    {
        queue.Clear();
    }
}
