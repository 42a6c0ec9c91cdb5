/*
 * A timer on a GameObject: Begin calls onFinished once duration seconds of frames have passed.
 * Beginning again on the same object restarts it with the new callback.
 */
using UnityEngine;

public class TweenTime : MonoBehaviour
{
    private float _duration;
    private float _time;
    private bool _running;
    private Utils.VoidDelegate _onFinished;

    public static TweenTime Begin(GameObject go, float duration, Utils.VoidDelegate onFinished)
    {
        TweenTime tween = View.AddComponentIfNotExist<TweenTime>(go);
        tween._duration = duration;
        tween._time = 0;
        tween._onFinished = onFinished;
        tween._running = true;
        return tween;
    }

    private void Update()
    {
        if (!_running)
            return;
        _time += Time.deltaTime;
        if (_time < _duration)
            return;
        _running = false;
        Utils.TriggerEvent(_onFinished);
    }
}
