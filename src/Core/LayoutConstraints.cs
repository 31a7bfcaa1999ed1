using Utils;

namespace Widgets.Core;

/// <summary>
/// Named float values that a container reads to size and place a child.
/// </summary>
public class LayoutConstraints
{
    /// <summary>
    /// Keys are names such as "width", "left" or "order". A missing key means no constraint.
    /// </summary>
    private readonly Dictionary<string, float> _values = new();

    /// <summary>
    /// Counts the changes, so that subscribers are told through BindableValue's own Subscribe.
    /// </summary>
    private readonly BindableValue<int> _changes = new(0);

    public bool TryGetFloatValue(string key, out float value) => _values.TryGetValue(key, out value);

    public void SetFloatValue(string key, float value)
    {
        // An equal value returns before the counter moves, so subscribers hear only real changes.
        // float.Equals treats NaN as equal to NaN.
        if (_values.TryGetValue(key, out var current) && current.Equals(value))
        {
            return;
        }
        _values[key] = value;
        // Each increment gives a new value, so the counter notifies every subscriber once per
        // change.
        _changes.Value++;
    }

    public void Subscribe(Action action, CompositeDisposable disposables)
    {
        _changes.Subscribe(action, disposables);
    }

    public bool TryGetOrder(out int order)
    {
        var found = TryGetFloatValue("order", out var value);
        // Truncates toward zero, so 2.7 gives 2 and -1.5 gives -1. When the key is missing the
        // order is 0 and the method returns false.
        order = (int)value;
        return found;
    }

    public bool UseActualWidth
    {
        // Flags are stored as 1 or 0. Any stored value above 0.5 reads as true.
        get => TryGetFloatValue("use_actual_width", out var flag) && flag > 0.5;
        set => SetFloatValue("use_actual_width", value ? 1 : 0);
    }

    public bool UseActualHeight
    {
        get => TryGetFloatValue("use_actual_height", out var flag) && flag > 0.5;
        set => SetFloatValue("use_actual_height", value ? 1 : 0);
    }

    public (float width, float height) Size
    {
        // Width and height are set one after the other. Each can notify on its own, so a
        // subscriber may see the new width with the old height.
        set
        {
            SetFloatValue("width", value.width);
            SetFloatValue("height", value.height);
        }
    }
}

public static class LayoutParamsUtils
{
    public static bool TryGetHeight(LayoutConstraints constraints, out float value) =>
        constraints.TryGetFloatValue("height", out value);

    public static bool TryGetLeft(LayoutConstraints constraints, out float value) =>
        constraints.TryGetFloatValue("left", out value);

    public static bool TryGetTop(LayoutConstraints constraints, out float value) =>
        constraints.TryGetFloatValue("top", out value);

    public static bool TryGetRight(LayoutConstraints constraints, out float value) =>
        constraints.TryGetFloatValue("right", out value);

    public static bool TryGetBottom(LayoutConstraints constraints, out float value) =>
        constraints.TryGetFloatValue("bottom", out value);

    public static bool TryGetWidthProportional(LayoutConstraints constraints, out float value) =>
        constraints.TryGetFloatValue("width_proportional", out value);

    public static bool TryGetHeightProportional(LayoutConstraints constraints, out float value) =>
        constraints.TryGetFloatValue("height_proportional", out value);
}
