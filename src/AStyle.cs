/*
 * Keeps an ordered list of setters for one widget type and replays them onto a widget, running the
 * based-on style's setters first so that this style's own setters override them.
 */
using System;
using System.Collections.Generic;
using Widgets.Core;

namespace Widgets.Ext;

public abstract class AStyle
{
    public Type WidgetType { get; }
    public string StyleId { get; }
    public AStyle? BasedOn { get; }

    private readonly List<Action<AWidget>> _setters = new();

    public AStyle(Type widgetType, string styleId, AStyle? basedOn)
    {
        WidgetType = widgetType;
        StyleId = styleId;
        BasedOn = basedOn;
    }

    protected void AddInternal<T>(Action<T> setter)
        where T: AWidget
    {
        if (typeof(T) != WidgetType)
        {
            throw new Exception();
        }
        _setters.Add(it => setter((T)it));
    }

    public void Apply(AWidget widget)
    {
        // Only the exact runtime type matches, so a subclass of WidgetType also throws here.
        if (widget.GetType() != WidgetType)
        {
            throw new Exception();
        }
        BasedOn?.Apply(widget);
        foreach (var setter in _setters)
        {
            setter(widget);
        }
    }
}
