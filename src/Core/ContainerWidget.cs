using System.Diagnostics.CodeAnalysis;

namespace Widgets.Core;

/// <summary>
/// Holds child widgets. It places no children itself: they keep the positions they are given.
/// </summary>
public class ContainerWidget : AWidget
{
    public readonly BindableValue<ImmutableList<AWidget>> WidgetsValue = new(ImmutableList<AWidget>.Empty);

    /// <summary>
    /// Setting null stores the empty list.
    /// </summary>
    [AllowNull]
    public ImmutableList<AWidget> Widgets
    {
        get => WidgetsValue.Value;
        set => WidgetsValue.Value = value ?? ImmutableList<AWidget>.Empty;
    }

    /// <summary>
    /// While true, a theme applied to this container is applied to every child too.
    /// </summary>
    protected virtual bool PropogateTheme => true;

    public override void ApplyTheme(ITheme theme)
    {
        base.ApplyTheme(theme);
        if (!PropogateTheme)
        {
            return;
        }
        foreach (var widget in Widgets)
        {
            widget.ApplyTheme(theme);
        }
    }
}
