namespace Widgets.Core;

public readonly struct Thickness
{
    public float Left { get; }
    public float Top { get; }
    public float Right { get; }
    public float Bottom { get; }

    /// <summary>
    /// The argument order is left, top, right, bottom.
    /// </summary>
    public Thickness(float left, float top, float right, float bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    /// <summary>
    /// Thickness(2, 3, 2, 1) gives Horizontal 4 and Vertical 4.
    /// </summary>
    public float Horizontal => Left + Right;

    public float Vertical => Top + Bottom;

    /// <summary>
    /// One value for all four sides.
    /// </summary>
    public static implicit operator Thickness(float all) => new(all, all, all, all);
}
