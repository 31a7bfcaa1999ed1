/*
 * Treats mouse and finger events the same way. A press starts the down animation, and dragging out
 * of or back into the widget's bounds toggles between up and down animations. Release plays the up
 * animation and raises Click only when the pointer is inside.
 */
using System;
using Widgets.Core;

namespace Widgets.Ext;

public class DefaultButtonGesture : AGesture
{
    public Action? AnimateDown;
    public Action? AnimateUp;
    /// <summary>
    /// True between a down and its matching up or cancel, so moves made without a press are
    /// ignored.
    /// </summary>
    private bool _mouseDown;
    private bool _pressed;
    public Action? Click;
    private readonly AWidget _widget;

    public DefaultButtonGesture(AWidget widget)
    {
        _widget = widget;
    }

    private void Down(float x, float y)
    {
        _pressed = true;
        AnimateDown?.Invoke();
    }

    private void Move(float x, float y)
    {
        // Bounds run inclusively from 0 to Width and Height: on a widget 100 wide, x = 100 counts
        // as inside.
        var inside = 0 <= x && x <= _widget.Width && 0 <= y && y <= _widget.Height;

        if (_pressed != inside)
        {
            _pressed = inside;
            if (_pressed)
            {
                AnimateDown?.Invoke();
            }
            else
            {
                AnimateUp?.Invoke();
            }
        }
    }

    private void Up(float x, float y)
    {
        var inside = 0 <= x && x <= _widget.Width && 0 <= y && y <= _widget.Height;

        // The up animation runs even when leaving the bounds already played it.
        AnimateUp?.Invoke();

        if (inside)
        {
            Click?.Invoke();
        }
    }

    private void Cancel()
    {
        AnimateUp?.Invoke();
    }

    public override void OnEvent(AGestureEvent gestureEvent)
    {
        switch (gestureEvent)
        {
            case MouseDownEvent e: _mouseDown = true; Down(e.X, e.Y); break;
            case MouseMoveEvent e: if (_mouseDown) Move(e.X, e.Y); break;
            case MouseUpEvent e: _mouseDown = false; Up(e.X, e.Y); break;
            case MouseCaptureLostEvent: _mouseDown = false; Cancel(); break;

            case FingerDownEvent e: _mouseDown = true; Down(e.X, e.Y); break;
            case FingerMoveEvent e: if (_mouseDown) Move(e.X, e.Y); break;
            case FingerUpEvent e: _mouseDown = false; Up(e.X, e.Y); break;
            case FingerCancelEvent: _mouseDown = false; Cancel(); break;
        }
    }
}
