namespace Widgets.Core;

public abstract class AWidget
{
    /// <summary>
    /// Unlike Size and Visible, Position is a plain property and raises no change notice.
    /// </summary>
    public readonly BindableValue<Vector2> SizeValue = new();
    public readonly BindableValue<bool> VisibleValue = new(true);
    public readonly LayoutConstraints Constraints = new();
    public readonly List<AGesture> Gestures = new();

    public Vector2 Size
    {
        get => SizeValue.Value;
        set => SizeValue.Value = value;
    }

    public float Width
    {
        get => Size.X;
        // Replaces the whole Size, so SizeValue subscribers see one change that keeps the current
        // Height.
        set => Size = (value, Height);
    }

    public float Height
    {
        get => Size.Y;
        set => Size = (Width, value);
    }

    public Vector2 Position { get; set; }

    public float X
    {
        get => Position.X;
        set => Position = (value, Y);
    }

    public float Y
    {
        get => Position.Y;
        set => Position = (X, value);
    }

    public bool Visible
    {
        get => VisibleValue.Value;
        set => VisibleValue.Value = value;
    }

    public string? StyleId { get; set; }

    public virtual void ApplyTheme(ITheme theme)
    {
        // A widget without a StyleId takes the style added without one.
        theme.Apply(this, StyleId!);
    }
}
