/*
 * Holds one frame's tick and op serials with parallel lists of script ids and Marshal scripts,
 * which Destroy returns in pairs to Battle.Ins.RecycleScript before clearing both lists.
 */
using System.Collections.Generic;
using UnityEngine;
using Share;

public sealed class BattleFrame
{
    public int tickSerial;
    public int opSerial;
    public readonly List<int> scriptIds = new List<int>();
    public readonly List<Marshal> scripts = new List<Marshal>();

    public BattleFrame()
    {
    }

    public void Destroy()
    {
        for (int i = 0, cnt = scriptIds.Count; i < cnt; ++i)
        {
            Battle.Ins.RecycleScript(scriptIds[i], scripts[i]);
        }
        scriptIds.Clear();
        scripts.Clear();
    }
}
