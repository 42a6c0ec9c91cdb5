/*
 * Counts down whole seconds on one component per owner. ShowCountDown resets its fields, enables
 * it and ticks at once. Update then ticks every frame until the count reaches zero and disables
 * the component.
 */
using System;
using UnityEngine;

/// <summary>
/// 倒计时（宝箱解锁、语音冷却）
/// 挂在owner上，开始时和之后每过一秒用剩余秒数回调onTick（没有onTick时把秒数写到label上），到0时回调onFinish
/// 同一个owner再次开始倒计时会替换掉上一次的
/// </summary>
public class TimeDown : MonoBehaviour
{
    private float mEndTime;
    private int mLastSecond;
    private GameObject mLabel;
    private Action<float> mOnTick;
    private Utils.VoidDelegate mOnFinish;

    public static void ShowCountDown(int seconds, GameObject owner, GameObject label, Action<float> onTick, Utils.VoidDelegate onFinish = null)
    {
        TimeDown timeDown = View.AddComponentIfNotExist<TimeDown>(owner);
        timeDown.mEndTime = Time.time + seconds;
        // -1 never equals a remaining count, so the immediate Tick always reports the starting
        // value, even zero.
        timeDown.mLastSecond = -1;
        timeDown.mLabel = label;
        timeDown.mOnTick = onTick;
        timeDown.mOnFinish = onFinish;
        timeDown.enabled = true;
        timeDown.Tick();
    }

    void Update()
    {
        Tick();
    }

    private void Tick()
    {
        // Rounds up, so 2.3 seconds left shows 3, and 0 appears only once the end time is reached.
        int remain = Mathf.CeilToInt(mEndTime - Time.time);
        if (remain < 0)
            remain = 0;

        if (remain != mLastSecond)
        {
            mLastSecond = remain;
            if (mOnTick != null)
                mOnTick(remain);
            else
                View.SetLabelText(mLabel, remain);
        }

        if (remain == 0)
        {
            // Disabled before onFinish, so a callback that starts a new countdown on the same
            // owner re-enables it and is not switched off afterwards.
            enabled = false;
            if (mOnFinish != null)
                mOnFinish();
        }
    }
}
