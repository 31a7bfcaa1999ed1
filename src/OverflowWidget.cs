/*
 * Places every child on its own inside this widget's area minus padding, using anchor rules on
 * each axis. A child with a size sits at its left (top) margin, or else at its right (bottom)
 * margin, or else is centered. A child without a size stretches between both margins. The size
 * comes from a fixed width or height constraint, or from the child's current size when the
 * matching use_actual flag is above 0.5. The static helpers are also used by the stack and wrap
 * widgets, and a LayouterByChildren reruns the pass on child, size and Padding changes.
 */
using System;
using Widgets.Core;

namespace Widgets.Ext
{
    public class OverflowWidget : ContainerWidget
    {
        public Thickness Padding
        {
            get => PaddingValue.Value;
            set => PaddingValue.Value = value;
        }
        public readonly BindableValue<Thickness> PaddingValue = new BindableValue<Thickness>(0);
        private readonly LayouterByChildren _layouter;

        public OverflowWidget()
        {
            _layouter = new LayouterByChildren(this, LayoutInternal);
            WidgetUtils.Subscribe(PaddingValue, _layouter.Layout);
        }

        public void Layout()
        {
            _layouter.Layout();
        }

        private void LayoutInternal()
        {
            var padding = Padding;
            foreach (var child in Widgets)
            {
                (float x, float width) = CalculateHorizontalSize(Width - padding.Horizontal, child);
                (float y, float height) = CalculateVerticalSize(Height - padding.Vertical, child);
                child.Size = (width, height);
                // If the child's size after assignment differs from what was set, both axes are
                // worked out once more so that getters reading the child's actual size see the new
                // value. This retry happens only once.
                if (!WidgetExtensions.EqualsEpsilon(child.Width, width, 1e-05f) ||
                    !WidgetExtensions.EqualsEpsilon(child.Height, height, 1e-05f))
                {
                    (x, width) = CalculateHorizontalSize(Width - padding.Horizontal, child);
                    (y, height) = CalculateVerticalSize(Height - padding.Vertical, child);
                    child.Size = (width, height);
                }
                child.Position = (padding.Left + x, padding.Top + y);
            }
        }

        internal static (float x, float width) CalculateSize(
            float parentAvailableWidth,
            TryGetValueDelegate tryGetWidth,
            TryGetValueDelegate tryGetLeft,
            TryGetValueDelegate tryGetRight)
        {
            float x, width;
            // Example with 100 available and width 30: left 5 gives x 5; right 10 alone gives 100
            // - 10 - 30 = 60; no margin gives 35. Left wins when both are set.
            if (tryGetWidth(out width))
            {
                if (tryGetLeft(out float left))
                    x = left;
                else if (tryGetRight(out float right))
                    x = parentAvailableWidth - right - width;
                else
                    x = (parentAvailableWidth - width) / 2;
            }
            else
            {
                // Without a size the child stretches: left 10 and right 20 in 100 give x 10 and
                // width 70. A missing margin takes whatever its delegate leaves in the out value.
                tryGetLeft(out float left);
                tryGetRight(out float right);
                x = left;
                width = parentAvailableWidth - left - right;
            }

            return (x, width);
        }

        /// <summary>
        /// The child's x and width inside the available width, from its width and left/right
        /// constraints.
        /// </summary>
        internal static (float x, float width) CalculateHorizontalSize(float parentAvailableWidth, AWidget child)
        {
            return CalculateSize(parentAvailableWidth, GetterForWidth(child),
                (out float left) => LayoutParamsUtils.TryGetLeft(child.Constraints, out left),
                (out float right) => LayoutParamsUtils.TryGetRight(child.Constraints, out right));
        }

        /// <summary>
        /// The child's y and height inside the available height, from its height and top/bottom
        /// constraints.
        /// </summary>
        internal static (float y, float height) CalculateVerticalSize(float parentAvailableHeight, AWidget child)
        {
            return CalculateSize(parentAvailableHeight, GetterForHeight(child),
                (out float top) => LayoutParamsUtils.TryGetTop(child.Constraints, out top),
                (out float bottom) => LayoutParamsUtils.TryGetBottom(child.Constraints, out bottom));
        }

        internal static TryGetValueDelegate GetterForWidth(AWidget child)
        {
            return Getter(child, w => w.Width, "use_actual_width", "width");
        }

        internal static TryGetValueDelegate GetterForHeight(AWidget child)
        {
            return Getter(child, w => w.Height, "use_actual_height", "height");
        }

        internal delegate bool TryGetValueDelegate(out float value);

        private static TryGetValueDelegate Getter(
            AWidget child,
            Func<AWidget, float> getter,
            string flagKey,
            string valueKey)
        {
            return (out float value) =>
            {
                // A flag above 0.5 counts as set, and the child's current size then becomes the
                // value. Otherwise a fixed constraint is looked up, and if that is missing too,
                // the getter reports no value.
                if (child.Constraints.TryGetFloatValue(flagKey, out float flag) && flag > 0.5)
                {
                    value = getter(child);
                    return true;
                }
                return child.Constraints.TryGetFloatValue(valueKey, out value);
            };
        }
    }
}
