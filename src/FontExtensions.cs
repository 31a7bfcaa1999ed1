/*
 * Sets a text widget's size and size constraint to its measured text, skips this when there is no
 * font, and returns the widget for chaining.
 */
using Widgets.Core;

namespace Widgets.Ext;

public static class FontExtensions
{
    public static TextWidget ResizeByText(this TextWidget self)
    {
        if (self.Font != null)
        {
            var (w, h) = self.Font.MeasureText(self.Text, self.TextSize);
            self.Constraints.Size = (w, h);
            self.Size = (w, h);
        }
        return self;
    }
}
