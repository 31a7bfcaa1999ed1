/*
 * Shows a vertical list by positioning every item but handing only the items that overlap the
 * scroll window to an inner container. Replacing RecycledWidgets recomputes the container height,
 * clamps the scroll offset and syncs again. Changes to size, scroll, spacing and padding also sync
 * again, through the handlers wired up in the constructor.
 */
using Widgets.Core;

namespace Widgets.Ext;

/// <summary>
/// その実体はContainerWidgetで、スクロール制御しているのは親のScrollWidget
/// </summary>
public class RecycledListWidget : ScrollWidget
{
    public BindableValue<float> SpacingValue;
    public BindableValue<Thickness> PaddingValue;

    public float Spacing
    {
        get => SpacingValue.Value;
        set => SpacingValue.Value = value;
    }

    public Thickness Padding
    {
        get => PaddingValue.Value;
        set => PaddingValue.Value = value;
    }

    public RecycledListWidget()
    {
        _recycledWidgets = ImmutableList<AWidget>.Empty;
        SpacingValue = new BindableValue<float>(0);
        PaddingValue = new BindableValue<Thickness>(0);
        Content = _containerWidget = new ContainerWidget();

        SizeValue.Changed += SyncVisibleWidgets;
        ScrollYValue.Changed += SyncVisibleWidgets;
        SpacingValue.Changed += SyncVisibleWidgets;
        PaddingValue.Changed += SyncVisibleWidgets;
    }

    private readonly ContainerWidget _containerWidget;

    private ImmutableList<AWidget> _recycledWidgets;

    public ImmutableList<AWidget> RecycledWidgets
    {
        get => _recycledWidgets;
        set => SetRecycledWidgets(value);
    }

    private void SetRecycledWidgets(ImmutableList<AWidget> value)
    {
        _recycledWidgets = value ?? ImmutableList<AWidget>.Empty;
        // Total height is the item heights plus the spacing between them. Heights 20, 30 and 40
        // with spacing 5 give 105 - 5 = 100.
        var h = _recycledWidgets.Count == 0 ? 0 : _recycledWidgets.Sum(it => it.Height + Spacing) - Spacing;
        _containerWidget.Height = h + Padding.Vertical;
        // Keeps the offset between 0 and content height minus viewport height. When the content is
        // shorter than the viewport, the upper bound is negative and the offset becomes 0.
        var clampedY = Math.Max(0, Math.Min(ScrollYValue.Value, _containerWidget.Height - Height));
        ScrollYValue.Value = clampedY;
        SyncVisibleWidgets();
    }

    private void SyncVisibleWidgets()
    {
        var list = new List<AWidget>();
        var windowTop = ScrollYValue.Value;
        var windowBottom = windowTop + Height;
        var p = Padding;
        var y = p.Top;
        foreach (var it in _recycledWidgets)
        {
            it.X = p.Left;
            it.Y = y;
            it.Width = Width - p.Horizontal;
            y += it.Height + Spacing;
            // Both bounds are inclusive, so an item that just touches the window edge still counts
            // as visible.
            if (windowTop <= it.Y + it.Height && it.Y <= windowBottom) list.Add(it);
        }

        _containerWidget.Widgets = list.ToImmutableList();


        var containerHeight =
            (_recycledWidgets.Count == 0 ? 0 : _recycledWidgets.Sum(it => it.Height + Spacing) - Spacing) +
            Padding.Vertical;

        // The height is recomputed because item heights may have changed, and it is written only
        // when it differs beyond epsilon.
        if (!containerHeight.EqualsEpsilon(_containerWidget.Height))
        {
            _containerWidget.Height = containerHeight;
        }
    }
}
