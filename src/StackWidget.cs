/*
 * Two vertical layout containers place their ordered children from top to bottom inside padding,
 * with spacing between them. Each runs its layout through a LayouterByChildren callback and lays
 * out again when padding or spacing changes. The grid shares out space by proportional heights
 * using HorizontalGridWidget helpers; the stack keeps each child's own height and then resizes
 * itself to fit. In both, a child occupies its top margin, height and bottom margin, and
 * OverflowWidget resolves its horizontal extent.
 */
using Widgets.Core;

namespace Widgets.Ext;

// ReSharper disable once InconsistentNaming
public class VerticalGridWidget : ContainerWidget
{
    private readonly LayouterByChildren _layouter;

    public readonly BindableValue<float> SpacingValue = new BindableValue<float>(0);
    public readonly BindableValue<Thickness> PaddingValue = new BindableValue<Thickness>(0);
    public readonly BindableValue<bool> CollapseInvisibleValue = new BindableValue<bool>(true);

    public float Spacing
    {
        get => SpacingValue.Value;
        set => SpacingValue.Value = value;
    }

    /// <summary>
    /// パディング
    /// </summary>
    public Thickness Padding
    {
        get => PaddingValue.Value;
        set => PaddingValue.Value = value;
    }

    /// <summary>
    /// Widgetが非表示（Visible==false）の場合に、要素を詰めて配置する（スペースを確保しない）
    /// </summary>
    public bool CollapseInvisible
    {
        get => CollapseInvisibleValue.Value;
        set => CollapseInvisibleValue.Value = value;
    }

    public VerticalGridWidget() : base()
    {
        _layouter = new LayouterByChildren(this, LayoutInternal);
        PaddingValue.Subscribe(_layouter.Layout);
        SpacingValue.Subscribe(_layouter.Layout);
    }

    public void Layout()
    {
        _layouter.Layout();
    }

    void LayoutInternal()
    {
        var widgets = HorizontalGridWidget.Ordered(Widgets);
        if (CollapseInvisible)
        {
            // Hidden children are dropped entirely here, so they are neither counted in the
            // proportional split nor repositioned.
            widgets = widgets.Where(it => it.Visible).ToList();
        }

        var y = Padding.Top;
        // Pixels per percent comes from the children, the spacing, the container height and the
        // vertical padding, and LayoutChild uses it for each proportional child height.
        var pixelsPerPercent = HorizontalGridWidget.CalculatePixelsPerPercent(widgets, Spacing, Height, Padding.Vertical,
            OverflowWidget.GetterForHeight,
            LayoutParamsUtils.TryGetHeightProportional,
            LayoutParamsUtils.TryGetTop,
            LayoutParamsUtils.TryGetBottom
        );
        foreach (var widget in widgets)
        {
            y += LayoutChild(widget, y, pixelsPerPercent);
            // Each step advances by the child's occupied room plus spacing. With top padding 10, a
            // child taking 30 and spacing 5, the next child goes at 45.
            y += Spacing;
        }
    }

    /// <summary>
    /// Sizes and places one child at y and returns the room it took: top + height + bottom.
    /// </summary>
    private float LayoutChild(AWidget child, float y, float pixelsPerPercent)
    {
        var constraints = child.Constraints;
        var (top, height) = HorizontalGridWidget.CalculateSize(OverflowWidget.GetterForHeight(child),
            (out float proportion) => LayoutParamsUtils.TryGetHeightProportional(constraints, out proportion),
            pixelsPerPercent,
            (out float t) => LayoutParamsUtils.TryGetTop(constraints, out t));
        // The horizontal extent is resolved against the width left after padding, then shifted
        // right by Padding.Left below.
        var (left, width) = OverflowWidget.CalculateHorizontalSize(Width - Padding.Horizontal, child);
        LayoutParamsUtils.TryGetBottom(constraints, out float bottom);
        child.Size = (width, height);
        child.Position = (Padding.Left + left, y + top);
        return top + height + bottom;
    }
}

// ReSharper disable once InconsistentNaming
public class VerticalStackWidget : ContainerWidget
{
    private readonly LayouterByChildren _layouter;

    public readonly BindableValue<float> SpacingValue = new BindableValue<float>(0);
    public readonly BindableValue<Thickness> PaddingValue = new BindableValue<Thickness>(0);
    public readonly BindableValue<bool> CollapseInvisibleValue = new BindableValue<bool>(false);

    public float Spacing
    {
        get => SpacingValue.Value;
        set => SpacingValue.Value = value;
    }

    /// <summary>
    /// パディング
    /// </summary>
    public Thickness Padding
    {
        get => PaddingValue.Value;
        set => PaddingValue.Value = value;
    }

    /// <summary>
    /// Widgetが非表示（Visible==false）の場合に、要素を詰めて配置する（スペースを確保しない）
    /// </summary>
    public bool CollapseInvisible
    {
        get => CollapseInvisibleValue.Value;
        set => CollapseInvisibleValue.Value = value;
    }

    public VerticalStackWidget() : base()
    {
        _layouter = new LayouterByChildren(this, LayoutInternal);
        PaddingValue.Subscribe(_layouter.Layout);
        SpacingValue.Subscribe(_layouter.Layout);
        // This goes together with LayoutInternal, which sets this widget's Height from its
        // children.
        Constraints.UseActualHeight = true;
    }

    public void Layout()
    {
        _layouter.Layout();
    }

    void LayoutInternal()
    {
        // HorizontalGridWidget は100%対応してるけど、StackWidget は固有の高さを
        // 持つ事を前提に、高さは単一要素の高さをそのまま採用する。

        var widgets = HorizontalGridWidget.Ordered(Widgets);
        var y = Padding.Top;
        var maxY = y;

        foreach (var widget in widgets)
        {
            // A collapsed hidden child is still sized and placed at the current y. Because y and
            // maxY do not advance, the next child takes the same spot.
            if (CollapseInvisible && !widget.Visible)
            {
                LayoutChild(widget, y);
                continue;
            }

            y += LayoutChild(widget, y);
            maxY = y;
            y += Spacing;
        }

        // maxY leaves out the trailing spacing. Top padding 10, children taking 20 and 30, spacing
        // 5 and bottom padding 10 give 10 + 20 + 5 + 30 + 10 = 75. With no children, it is top
        // padding plus bottom padding.
        maxY += Padding.Bottom;

        // Height is assigned only when it changes beyond epsilon, so a layout that lands on the
        // same height leaves Height untouched.
        if (!Height.EqualsEpsilon(maxY))
        {
            Height = maxY;
        }
    }

    /// <summary>
    /// Sizes and places one child at y and returns the room it took: top + height + bottom.
    /// </summary>
    private float LayoutChild(AWidget child, float y)
    {
        var constraints = child.Constraints;
        // Unlike the grid, this passes the child's current Height rather than a proportional
        // share.
        var (top, height) = HorizontalStackWidget.CalculateSize(OverflowWidget.GetterForHeight(child),
            (out float t) => LayoutParamsUtils.TryGetTop(constraints, out t),
            child.Height);
        var (left, width) = OverflowWidget.CalculateHorizontalSize(Width - Padding.Horizontal, child);
        LayoutParamsUtils.TryGetBottom(constraints, out float bottom);
        child.Size = (width, height);
        child.Position = (Padding.Left + left, y + top);
        return top + height + bottom;
    }
}
