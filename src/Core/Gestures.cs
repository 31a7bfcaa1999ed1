namespace Widgets.Core;

/// <summary>
/// The platform delivers input by calling OnEvent of each gesture in a widget's Gestures, in that
/// widget's own coordinates.
/// </summary>
public abstract class AGesture
{
    public abstract void OnEvent(AGestureEvent gestureEvent);
}

public abstract class AGestureEvent
{
}

/// <summary>
/// An event at a point in the widget's own coordinates.
/// </summary>
public abstract class APointerEvent : AGestureEvent
{
    public float X { get; }
    public float Y { get; }

    protected APointerEvent(float x, float y)
    {
        X = x;
        Y = y;
    }
}

public class MouseDownEvent(float x, float y) : APointerEvent(x, y);

public class MouseMoveEvent(float x, float y) : APointerEvent(x, y);

public class MouseUpEvent(float x, float y) : APointerEvent(x, y);

public class MouseCaptureLostEvent : AGestureEvent;

public class FingerDownEvent(float x, float y) : APointerEvent(x, y);

public class FingerMoveEvent(float x, float y) : APointerEvent(x, y);

public class FingerUpEvent(float x, float y) : APointerEvent(x, y);

public class FingerCancelEvent : AGestureEvent;
