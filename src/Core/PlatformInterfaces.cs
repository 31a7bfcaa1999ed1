namespace Widgets.Core;

// The application's platform implements these: the library draws no pixels and loads no fonts or
// images itself.

public interface IFont
{
    /// <summary>
    /// The size of the text as drawn.
    /// </summary>
    Vector2 MeasureText(string text, float textSize);
}

public interface IImage
{
    int PixelWidth { get; }
    int PixelHeight { get; }
}

public interface ITheme
{
    void Apply(AWidget widget, string styleId);
}
