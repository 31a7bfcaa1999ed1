/*
 * Runs an optional action on every mouse or finger down, without waiting for release; all other
 * events are ignored.
 */
using System;
using Widgets.Core;

namespace Widgets.Ext;

public class SimpleClickGesture: AGesture
{
    /// <summary>
    /// A shared instance whose events do nothing.
    /// </summary>
    public static readonly SimpleClickGesture Empty = new(null);

    private readonly Action? _action;

    public SimpleClickGesture(Action? action = null)
    {
        _action = action;
    }

    public override void OnEvent(AGestureEvent gestureEvent)
    {
        switch (gestureEvent)
        {
            case FingerDownEvent:
            case MouseDownEvent:
                _action?.Invoke();
                break;
        }
    }
}
