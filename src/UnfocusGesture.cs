/*
 * Invokes a callback on a quick tap, by default clearing focus from text inputs under a top
 * widget. The down time is recorded, and an up less than one second later fires the callback.
 */
using System;
using Widgets.Core;

namespace Widgets.Ext;

public class UnfocusGesture : AGesture
{
    private readonly Action? _callback;
    private DateTime _downTime;

    public UnfocusGesture(Action? callback)
    {
        _callback = callback;
    }

    public UnfocusGesture(AWidget topWidget)
    {
        _callback = () => UnfocusRecursive(topWidget);
    }

    public override void OnEvent(AGestureEvent gestureEvent)
    {
        switch (gestureEvent)
        {
            case FingerDownEvent:
            case MouseDownEvent:
            {
                _downTime = DateTime.UtcNow;
                break;
            }

            case FingerUpEvent:
            case MouseUpEvent:
            {
                // Holds of one second or more are ignored. An up with no prior down is ignored
                // too, because the default down time lies far in the past.
                if (DateTime.UtcNow >= _downTime.AddSeconds(1))
                {
                    break;
                }
                _callback?.Invoke();
                break;
            }
        }
    }

    public static void UnfocusRecursive(AWidget widget)
    {
        // Only containers and scroll content are walked; other widget types are left as they are.
        switch (widget)
        {
            case ContainerWidget cw:
            {
                foreach (var w in cw.Widgets)
                {
                    UnfocusRecursive(w);
                }

            }
            break;

            case ScrollWidget sw:
            {
                UnfocusRecursive(sw.Content);
                break;
            }

            case TextInputWidget tiw:
            {
                tiw.Focused = false;
                break;
            }

            case TextMultilineInputWidget tmiw:
            {
                tmiw.ClearFocus.Fire();
                break;
            }
        }
    }
}
