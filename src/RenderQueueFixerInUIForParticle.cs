/*
 * Orders a particle effect among the UI it sits in. Nothing is drawn here, so StartSetting only
 * works out and keeps the order the effect renders at: its own order plus the extra order a player
 * adds to keep several players' effects apart.
 */
using UnityEngine;

public class RenderQueueFixerInUIForParticle : MonoBehaviour
{
    public int extraOrder;
    public int order;
    public bool isUI;

    public int RenderOrder { get; private set; }

    public void StartSetting()
    {
        RenderOrder = order + extraOrder;
    }
}
