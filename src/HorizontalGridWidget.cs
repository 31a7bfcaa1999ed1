/*
 * Lays out children in a row from left to right. Children are sorted by their order constraint,
 * and invisible ones can be dropped. The width left after padding, spacing, margins and fixed
 * widths is shared among the other children by their width proportion, which defaults to 1. Each
 * child then gets its width, a vertical size from the overflow rules, and a position after the
 * previous child's right margin plus spacing. Changes to padding or spacing trigger a new layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Widgets.Core;

namespace Widgets.Ext;

public class HorizontalGridWidget : ContainerWidget
{
  private readonly LayouterByChildren _layouter;
  public readonly BindableValue<float> SpacingValue = new(0f);
  public readonly BindableValue<Thickness> PaddingValue = new(0f);
  public readonly BindableValue<bool> CollapseInvisibleValue = new(true);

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

  public bool CollapseInvisible
  {
    get => CollapseInvisibleValue.Value;
    set => CollapseInvisibleValue.Value = value;
  }

  public HorizontalGridWidget()
  {
    _layouter = new LayouterByChildren(this, LayoutInternal);
    PaddingValue.Subscribe(_layouter.Layout);
    SpacingValue.Subscribe(_layouter.Layout);
  }

  public void Layout()
  {
    _layouter.Layout();
  }

  private void LayoutInternal()
  {
    // A container under 0.01 in either dimension skips layout, which leaves the children where
    // they were.
    if (Width < 0.01 || Height < 0.01)
      return;
    IReadOnlyList<AWidget> widgets = Ordered(Widgets);

    if (CollapseInvisible)
      widgets = widgets.Where(it => it.Visible).ToList();

    float childX = Padding.Left;
    float pixelsPerPercent = CalculatePixelsPerPercent(widgets, Spacing, Width, Padding.Horizontal, 
      OverflowWidget.GetterForWidth,
      LayoutParamsUtils.TryGetWidthProportional, 
      LayoutParamsUtils.TryGetLeft, 
      LayoutParamsUtils.TryGetRight);

    foreach (AWidget w in widgets)
    {
      // LayoutChild returns left + width + right, so the next child starts after this child's
      // right margin. The spacing added after the last child is never used.
      childX += LayoutChild(w, childX, pixelsPerPercent);
      childX += Spacing;
    }
  }

  /// <summary>
  /// Sizes and places one child at x and returns the room it took: left + width + right.
  /// </summary>
  private float LayoutChild(AWidget child, float x, float pixelsPerPercent)
  {
    var constraints = child.Constraints;
    var (left, width) = CalculateSize(OverflowWidget.GetterForWidth(child),
      (out float proportion) => LayoutParamsUtils.TryGetWidthProportional(constraints, out proportion),
      pixelsPerPercent,
      (out float l) => LayoutParamsUtils.TryGetLeft(constraints, out l));
    // Heights come from the space inside the vertical padding, and the returned top offset is
    // added to Padding.Top below.
    var (top, height) = OverflowWidget.CalculateVerticalSize(Height - Padding.Vertical, child);
    LayoutParamsUtils.TryGetRight(constraints, out float right);
    child.Size = (width, height);
    child.Position = (x + left, Padding.Top + top);
    return left + width + right;
  }

  internal static (float X, float Width) CalculateSize(OverflowWidget.TryGetValueDelegate tryGetWidth, 
    OverflowWidget.TryGetValueDelegate tryGetWidthProportional, float pixelsPerPercent, 
    OverflowWidget.TryGetValueDelegate tryGetLeft)
  {
    // A fixed width wins. Otherwise the width is proportion times pixelsPerPercent, and a missing
    // proportion counts as 1.
    if (!tryGetWidth(out float width))
    {
      if (!tryGetWidthProportional(out float proportion))
        proportion = 1;
      width = proportion * pixelsPerPercent;
    }
    tryGetLeft(out float left);

    return (left, width);
  }

  internal delegate bool TryGetConstraintDelegate(LayoutConstraints constraints, out float value);
  
  /// <summary>
  /// Sums the spacing between children, every left and right margin and every fixed width, then
  /// divides the remaining width by the total proportion. Example: width 300, horizontal padding
  /// 20, spacing 10, one fixed 50-wide child with left margin 5, and two proportional children of 2
  /// and 1. That leaves 300 - 20 - 75 = 205 pixels over 3 parts, about 68.3 each. It returns 0 when
  /// no width is left or no child is proportional, so proportional children then get zero width.
  /// </summary>
  internal static float CalculatePixelsPerPercent(IReadOnlyList<AWidget> widgets, 
    float spacing, float parentWidth, float parentPaddingHorizontal,
    Func<AWidget, OverflowWidget.TryGetValueDelegate> tryGetWidth, 
    TryGetConstraintDelegate tryGetWidthProportional,
    TryGetConstraintDelegate tryGetLeft, 
    TryGetConstraintDelegate tryGetRight)
  {
    float totalProportion = 0;
    float totalPixelsWithoutProportion = widgets.Count > 1 ? (widgets.Count - 1) * spacing : 0;
    foreach (AWidget w in widgets)
    {
      LayoutConstraints constraints = w.Constraints;
      tryGetLeft(constraints, out float left);
      tryGetRight(constraints, out float right);
      totalPixelsWithoutProportion += left + right;

      if (tryGetWidth(w).Invoke(out float width))
      {
        totalPixelsWithoutProportion += width;
      }
      else
      {
        if (!tryGetWidthProportional(constraints, out float proportion))
          proportion = 1;
        totalProportion += proportion;
      }
    }

    float freeParentWidth = parentWidth - parentPaddingHorizontal - totalPixelsWithoutProportion;

    return freeParentWidth > 0 && totalProportion > 0 ? freeParentWidth / totalProportion : 0;
  }
  
  /// <summary>
  /// Children without an order use their index as their order, and ties keep list order. For
  /// example, orders (none, none, 0) become 0, 1, 0 and sort to the first, third, then second
  /// child.
  /// </summary>
  internal static IReadOnlyList<AWidget> Ordered(IReadOnlyList<AWidget> widgets)
  {
    return widgets
      .Select((item, index) => (item, index, order: item.Constraints.TryGetOrder(out int value) ? value : index))
      .OrderBy(it => it.order).ThenBy(it => it.index).Select(it => it.item)
      .ToList();
  }
}
