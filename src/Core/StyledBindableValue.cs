namespace Widgets.Core;

/// <summary>
/// A bindable value that a style may set until a value is written directly through Value; from
/// then on the direct value outlives every style.
/// </summary>
public class StyledBindableValue<T> : BindableValue<T>
{
    private bool _setDirectly;

    public StyledBindableValue()
    {
    }

    public StyledBindableValue(T value)
        : base(value)
    {
    }

    public override T Value
    {
        get => base.Value;
        set
        {
            _setDirectly = true;
            base.Value = value;
        }
    }

    public void SetStyledValue(T value)
    {
        if (!_setDirectly)
        {
            base.Value = value;
        }
    }
}
