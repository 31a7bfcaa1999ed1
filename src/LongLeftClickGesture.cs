using System;
using System.Threading.Tasks;
using Widgets.Core;

namespace Widgets.Ext;

/// <summary>
/// Invokes the action once a press has been held for one second without a release.
/// </summary>
public class LongLeftClickGesture: AGesture
{
    private bool _down;
    private int _presses;
    private readonly Action? _action;

    public LongLeftClickGesture(Action? action = null)
    {
        _action = action;
    }


    public override async void OnEvent(AGestureEvent gestureEvent)
    {
            switch (gestureEvent)
            {
                case FingerDownEvent:
                case MouseDownEvent:
                    _down = true;
                    var press = ++_presses;
                    // async void: the handler returns at once, and the up event clears _down
                    // during the wait, which cancels the action; so does a later press, which
                    // starts a wait of its own.
                    await Task.Delay(1000);
                    if (!_down || press != _presses)
                    {
                        break;
                    }
                    // _down is reset before the action is invoked, so a single press fires at most
                    // once.
                    _down= false;
                    _action?.Invoke();
                    break;
                case FingerUpEvent:
                case MouseUpEvent:
                    _down = false;
                    break;
            }
    }
}
