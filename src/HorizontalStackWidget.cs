/*
 * Lays its children out in one row, left to right, then sets its own Width to the room they took
 * plus padding. A LayouterByChildren runs LayoutInternal when the child list or this widget's size
 * changes, when a child's visibility, size or constraints change, and when Padding or Spacing
 * changes. LayoutChild gives each child a width from its constraints or its current width, and a
 * vertical place from OverflowWidget's rules.
 */
using Widgets.Core;

namespace Widgets.Ext
{
    public class HorizontalStackWidget : ContainerWidget
    {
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

        public readonly BindableValue<float> SpacingValue = new BindableValue<float>();
        public readonly BindableValue<Thickness> PaddingValue = new BindableValue<Thickness>(0);
        public readonly BindableValue<bool> CollapseInvisibleValue = new BindableValue<bool>(false);
        private readonly LayouterByChildren _layouter;

        public HorizontalStackWidget()
        {
            _layouter = new LayouterByChildren(this, LayoutInternal);
            WidgetUtils.Subscribe(PaddingValue, _layouter.Layout);
            WidgetUtils.Subscribe(SpacingValue, _layouter.Layout);
            // Width is produced by LayoutInternal, so the constraints ask for the actual width
            // rather than a fixed one.
            Constraints.UseActualWidth = true;
        }

        public void Layout()
        {
            _layouter.Layout();
        }

        private void LayoutInternal()
        {
            var widgets = HorizontalGridWidget.Ordered(Widgets);
            float x = Padding.Left;
            float actualWidth = x;
            foreach (var widget in widgets)
            {
                // When CollapseInvisible is on, hidden children are still sized and placed at x
                // but take no room: x, actualWidth and spacing do not advance.
                if (CollapseInvisible && !widget.Visible)
                    LayoutChild(widget, x);
                else
                {
                    x += LayoutChild(widget, x);
                    // actualWidth is read before spacing is added, so no spacing trails the last
                    // child. Example: padding 4 on each side, children 10 and 20 wide, spacing 5:
                    // x goes 4, 14, 19, 39, and Width becomes 39 + 4 = 43.
                    actualWidth = x;
                    x += Spacing;
                }
            }
            actualWidth += Padding.Right;
            // Width is written only when it differs by more than 1e-5, because each write is a
            // size change that requests another layout.
            if (!WidgetExtensions.EqualsEpsilon(Width, actualWidth, 1e-05f))
            {
                Width = actualWidth;
            }
        }

        /// <summary>
        /// Sizes and places one child at x and returns the room it took: left + width + right.
        /// </summary>
        private float LayoutChild(AWidget child, float x)
        {
            var constraints = child.Constraints;
            var (left, width) = CalculateSize(OverflowWidget.GetterForWidth(child),
                (out float l) => LayoutParamsUtils.TryGetLeft(constraints, out l),
                child.Width);
            var (top, height) = OverflowWidget.CalculateVerticalSize(Height - Padding.Vertical, child);
            // The right margin adds to the room returned but not to the child's size.
            LayoutParamsUtils.TryGetRight(constraints, out float right);
            child.Size = (width, height);
            child.Position = (x + left, Padding.Top + top);
            return left + width + right;
        }

        /// <summary>
        /// Simpler than OverflowWidget.CalculateSize: width falls back to the child's current
        /// width, and x is just the left margin, with no right anchoring or centering.
        /// </summary>
        internal static (float x, float width) CalculateSize(
            OverflowWidget.TryGetValueDelegate tryGetWidth,
            OverflowWidget.TryGetValueDelegate tryGetLeft,
            float defaultWidth)
        {
            if (!tryGetWidth(out float width))
                width = defaultWidth;
            tryGetLeft(out float left);
            return (left, width);
        }
    }
}
