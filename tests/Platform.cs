namespace Widgets.Ext.Tests;

// Stand-ins for the application's platform, which hands the library its fonts and images.

/// <summary>
/// Each character is half the text size wide; each line is one text size high.
/// </summary>
public class FixedFont : IFont
{
    public Vector2 MeasureText(string text, float textSize)
    {
        var lines = text.Split('\n');
        return new Vector2(lines.Max(line => line.Length) * textSize / 2, lines.Length * textSize);
    }
}

public class SizedImage(int pixelWidth, int pixelHeight) : IImage
{
    public int PixelWidth => pixelWidth;
    public int PixelHeight => pixelHeight;
}

public static class Check
{
    /// <summary>
    /// Asserts a widget's position and size together, so a failure prints all four.
    /// </summary>
    public static void Placed(AWidget widget, float x, float y, float width, float height) =>
        Assert.Equal((x, y, width, height), (widget.X, widget.Y, widget.Width, widget.Height));

    /// <summary>
    /// Waits up to five seconds for what a delayed continuation does.
    /// </summary>
    public static async Task Eventually(Func<bool> condition)
    {
        for (var i = 0; i < 500 && !condition(); i++)
        {
            await Task.Delay(10);
        }
        Assert.True(condition());
    }
}
