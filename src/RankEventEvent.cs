/*
 * Holds one static Utils.VoidDelegate field that is shared by all code.
 */
using UnityEngine;
using gs;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RankEventEvent
{
    public static Utils.VoidDelegate onCloseRankPanel;
}
