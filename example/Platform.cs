// Stand-ins for the application's platform, which in a real application loads fonts and images
// and draws what the widgets return. Here a font is fixed-width and an image is only its size.
using Widgets.Core;

namespace Widgets.Ext.Example;

/// <summary>
/// Stands in for the platform's font: each character is 0.6 of the text size wide, and each line
/// is one text size high.
/// </summary>
public class FixedWidthFont : IFont
{
    public Vector2 MeasureText(string text, float textSize)
    {
        var lines = text.Split('\n');
        return new Vector2(lines.Max(line => line.Length) * textSize * 0.6, lines.Length * textSize);
    }
}

/// <summary>
/// Stands in for the platform's image: it has a pixel size and no pixels.
/// </summary>
public class SizedImage(int pixelWidth, int pixelHeight) : IImage
{
    public int PixelWidth => pixelWidth;
    public int PixelHeight => pixelHeight;
}
