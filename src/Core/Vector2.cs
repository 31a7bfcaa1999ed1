namespace Widgets.Core;

public readonly struct Vector2
{
    public float X { get; }
    public float Y { get; }

    /// <summary>
    /// Doubles are narrowed to float, so any precision beyond float is dropped.
    /// </summary>
    public Vector2(double x, double y)
    {
        X = (float)x;
        Y = (float)y;
    }

    public void Deconstruct(out float x, out float y)
    {
        x = X;
        y = Y;
    }

    public static implicit operator Vector2((float x, float y) value) => new(value.x, value.y);

    public static implicit operator (float x, float y)(Vector2 value) => (value.X, value.Y);
}
