/*
 * Draws a rectangle as canvas shape units, with optional rounded corners, a stroke and a stack of
 * offset shadow copies. Colors, stroke thickness and radius live in styled bindable values whose
 * changes invalidate the visual. Shadow count and padding are plain fields whose setters
 * invalidate it directly.
 */
using System.Collections.Generic;
using Widgets.Core;

namespace Widgets.Ext;

public class BorderWidget: CanvasWidget
{
    public RgbaColor FillColor
    {
        get => FillColorValue.Value;
        set => FillColorValue.Value = value;
    }

    public RgbaColor StrokeColor
    {
        get => StrokeColorValue.Value;
        set => StrokeColorValue.Value = value;
    }

    public double StrokeThickness
    {
        get => StrokeThicknessValue.Value;
        set => StrokeThicknessValue.Value = value;
    }

    public double Radius
    {
        get => RadiusValue.Value;
        set => RadiusValue.Value = value;
    }

    private int _shadow = 0;
    public int Shadow
    {
        get => _shadow;
        set
        {
            _shadow = value;
            InvalidateVisual();
        }
    }

    private Thickness _padding = 0;
    public Thickness Padding
    {
        get => _padding;
        set
        {
            _padding = value;
            InvalidateVisual();
        }
    }

    /// <summary>
    /// Styles can target these public values; the properties above only forward to their Value.
    /// </summary>
    public readonly StyledBindableValue<RgbaColor> FillColorValue = new (default);
    public readonly StyledBindableValue<RgbaColor> StrokeColorValue = new (default);
    public readonly StyledBindableValue<double> StrokeThicknessValue = new (0);
    public readonly StyledBindableValue<double> RadiusValue = new (0);

    public BorderWidget()
    {
        FillColorValue.Subscribe(()=> InvalidateVisual());
        StrokeColorValue.Subscribe(()=> InvalidateVisual());
        StrokeThicknessValue.Subscribe(()=> InvalidateVisual());
        RadiusValue.Subscribe(()=> InvalidateVisual());
    }

    public override IEnumerable<AVisualUnit> OnVisual(double width, double height)
    {
        // Each edge moves in by half the stroke thickness plus padding: width 100, stroke 2 and no
        // padding give left 1 and right 99.
        var inset = StrokeThickness * 0.5;
        var left = inset + _padding.Left;
        var top = inset + _padding.Top;
        var right = width - inset - _padding.Right;
        var bottom = height - inset - _padding.Bottom;
        // Nothing is drawn when stroke and padding leave no room.
        if (right < left || bottom < top)
        {
            yield break;
        }

        // Layer i widens by i*0.5 on each side and drops by i, with a fixed color and no stroke.
        // All layers are yielded ahead of the main shape.
        for (var i = 0; i < _shadow; i++)
        {
            yield return BuildShape(
                left - i * 0.5,
                top + i,
                right + i * 0.5,
                bottom + i,
                (0, 0, 0, 12),
                0,
                0u
                );
        }

        yield return BuildShape(
            left,
            top,
            right,
            bottom,
            FillColor,
            StrokeThickness,
            StrokeColor
        );

    }

    private ShapeUnit BuildShape(
        double x1,
        double y1,
        double x2,
        double y2,
        RgbaColor fillColor,
        double strokeThickness,
        RgbaColor strokeColor
    )
    {

        // Radius is clamped to half the smaller side, so a 10 by 40 box with Radius 8 uses 5 and
        // opposite arcs meet rather than overlap.
        if (Radius > 0)
        {
            var width = x2 - x1;
            var height = y2 - y1;
            var round = Radius;
            if (round > width / 2)
            {
                round = width / 2;
            }

            if (round > height / 2)
            {
                round = height / 2;
            }

            // The path starts just left of the top-right corner and alternates arcs and lines
            // around the four corners, ending at the left end of the top edge.
            return new ShapeUnit(
                (x2 - round, y1),
                fillColor,
                true,
                strokeThickness,
                strokeColor,
                new Arc(x2, y1 + round, round),
                new Line(x2, y2 - round),
                new Arc(x2 - round, y2, round),
                new Line(x1 + round, y2),
                new Arc(x1, y2 - round, round),
                new Line(x1, y1 + round),
                new Arc(x1 + round, y1, round)
            );
        }

        // Without a radius, the polyline visits the other three corners from the top-left start.
        return new ShapeUnit(
            (x1, y1),
            fillColor,
            true,
            strokeThickness,
            strokeColor,
            new Polyline(
                (x2, y1),
                (x2, y2),
                (x1, y2))
        );
    }
}
