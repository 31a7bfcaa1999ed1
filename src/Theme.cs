/*
 * Maps each pair of widget type and style id to one style; adding the same pair again replaces it.
 */
using System;
using System.Collections.Generic;
using Widgets.Core;

namespace Widgets.Ext;

public class Theme : ITheme
{
    private readonly Dictionary<(Type, string), AStyle> _styles = new();

    public T Add<T>(T style)
        where T: AStyle
    {
        var key = (style.WidgetType, style.StyleId);
        _styles[key] = style;
        return style;
    }

    public void Apply(AWidget widget, string styleId)
    {
        var key = (widget.GetType(), styleId);
        // An unknown pair, or a subclass type, leaves the widget unchanged.
        if (_styles.TryGetValue(key, out var style))
        {
            style.Apply(widget);
        }
    }
}
