/*
 * Flows children left to right and starts a new line when the next child would not fit in Width
 * minus horizontal padding. Text and button widgets that have a font are measured from their text;
 * other widgets use their current size. Each line is as tall as its tallest child. A
 * LayouterByChildren reruns the pass on child, size, Padding and HorizontalSpacing changes, and
 * Height is written from the lines only when Constraints.UseActualHeight is on.
 */
using System.Collections.Generic;
using System.Linq;
using Widgets.Core;

namespace Widgets.Ext
{
    public class HorizontalWrapWidget : ContainerWidget
    {
        public float HorizontalSpacing
        {
            get => HorizontalSpacingValue.Value;
            set => HorizontalSpacingValue.Value = value;
        }

        public Thickness Padding
        {
            get => PaddingValue.Value;
            set => PaddingValue.Value = value;
        }

        public readonly BindableValue<float> HorizontalSpacingValue = new BindableValue<float>();
        public readonly BindableValue<Thickness> PaddingValue = new BindableValue<Thickness>(0);
        private readonly LayouterByChildren _layouter;

        public HorizontalWrapWidget()
        {
            _layouter = new LayouterByChildren(this, LayoutInternal);
            WidgetUtils.Subscribe(PaddingValue, _layouter.Layout);
            WidgetUtils.Subscribe(HorizontalSpacingValue, _layouter.Layout);
        }

        public void Layout()
        {
            _layouter.Layout();
        }

        private void LayoutInternal()
        {
            float availableWidth = Width - Padding.Horizontal;
            // With under 0.1 of room, as before the first sizing, nothing is placed.
            if (availableWidth < 0.1)
                return;

            var widgets = Widgets.ToList();

            var currentLine = new List<(Vector2 size, AWidget widget)>();
            float currentLineWidth = 0;
            float y = Padding.Top;
            foreach (var widget in widgets)
            {
                var measured = MeasureChild(widget);
                // The fit test adds spacing even before a line's first child and uses a strict
                // comparison. Example: room 100, spacing 10, children 40 and 40: 0 + 10 + 40 = 50
                // fits; then 50 + 10 + 40 = 100 does not, so the second child wraps.
                if (currentLineWidth + HorizontalSpacing + measured.X < availableWidth)
                {
                    currentLine.Add((measured, widget));
                    currentLineWidth += HorizontalSpacing + measured.X;
                }
                else if (currentLine.Count == 0)
                {
                    // A child too wide for an empty line gets a line to itself, placed at once.
                    currentLine.Add((measured, widget));
                    y += PlaceLine(y, currentLine);
                    currentLine.Clear();
                    currentLineWidth = 0;
                }
                else
                {
                    y += PlaceLine(y, currentLine);
                    currentLine.Clear();
                    currentLine.Add((measured, widget));
                    // The new line's width starts at this child's width, without spacing.
                    currentLineWidth = measured.X;
                }
            }

            // Places the last, unfinished line.
            if (currentLine.Count > 0)
            {
                y += PlaceLine(y, currentLine);
                currentLine.Clear();
                currentLineWidth = 0;
            }
            if (Constraints.UseActualHeight)
                Height = y + Padding.Bottom;
        }

        private float PlaceLine(float y, IReadOnlyList<(Vector2 size, AWidget widget)> line)
        {
            // Max throws on an empty sequence; every call passes at least one child.
            float maxHeight = line.Max(it => it.size.Y);

            float x = Padding.Left;
            foreach (var (size, widget) in line)
            {
                var (top, height) = OverflowWidget.CalculateVerticalSize(maxHeight, widget);
                // Width is the measured width; height and offset inside the line follow
                // OverflowWidget's top, bottom and height rules.
                widget.Size = (size.X, height);
                widget.Position = (x, y + top);
                x += size.X + HorizontalSpacing;
            }
            return maxHeight;
        }

        private static Vector2 MeasureChild(AWidget widget)
        {
            switch (widget)
            {
                case TextWidget textWidget when textWidget.Font != null:
                    return textWidget.Font.MeasureText(textWidget.Text, textWidget.TextSize);
                case ButtonWidget buttonWidget when buttonWidget.Font != null:
                    return buttonWidget.Font.MeasureText(buttonWidget.Text, buttonWidget.TextSize);
                default:
                    return widget.Size;
            }
        }
    }
}
