/*
 * Handles one press on its touch area. Init must be called before any input is handled. A press
 * records the start point, and each drag reports the angle from that start point, not from the
 * previous drag. Release clears the press. Stop ignores further input until Init, and because it
 * clears the press, no release callback follows a Stop.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 虚拟摇杆，挂在摇杆的触摸区域上
/// 按下、拖动、抬起时回调；拖动时给出从按下点到手指的方向角度（与MathUtils.GetOrientation相同的角度）
/// Stop之后不再响应，直到再次Init
/// </summary>
public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public Action _onDownJoystick;
    public Action<float> _onDragJoystick;
    public Action _onUpJoystick;

    private bool mWorking;
    private bool mPressed;
    private Vector2 mDownPos;

    public void Init()
    {
        mWorking = true;
        mPressed = false;
    }

    public void Stop()
    {
        mWorking = false;
        mPressed = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!mWorking)
            return;
        mPressed = true;
        mDownPos = eventData.position;
        if (_onDownJoystick != null)
            _onDownJoystick();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!mWorking || !mPressed)
            return;
        float x = eventData.position.x - mDownPos.x;
        float y = eventData.position.y - mDownPos.y;
        // 还在按下的点上，没有方向
        if (x == 0f && y == 0f)
            return;
        if (_onDragJoystick != null)
            _onDragJoystick(MathUtils.GetOrientation(x, y));
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Release skips the mWorking check, but after Stop mPressed is already false, so nothing
        // fires.
        if (!mPressed)
            return;
        mPressed = false;
        if (_onUpJoystick != null)
            _onUpJoystick();
    }
}
