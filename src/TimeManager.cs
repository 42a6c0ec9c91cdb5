/*
 * Runs keyed delayed callbacks as coroutines on the shared runner. The dictionary maps each key to
 * its live coroutine, so registering the same key again stops the older one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 倒计时：按 key 注册，同一个 key 再次注册会取消前一个
/// </summary>
public static class TimeManager
{
    private static readonly Dictionary<string, Coroutine> _countDowns = new Dictionary<string, Coroutine>();

    public static void RegisterCountDown(string key, int seconds, Utils.VoidDelegate onFinish)
    {
        Coroutine old;
        if (_countDowns.TryGetValue(key, out old))
            Utils.StopConroutine(old);
        _countDowns[key] = Utils.StartConroutine(CountDown(key, seconds, onFinish));
    }

    private static IEnumerator CountDown(string key, int seconds, Utils.VoidDelegate onFinish)
    {
        yield return new WaitForSeconds(seconds);
        // The key is removed before invoking, so onFinish may register the same key again without
        // that new entry being dropped.
        _countDowns.Remove(key);
        Utils.TriggerEvent(onFinish);
    }
}
