/*
 * Tests that check the visual units produced by widgets and draw helpers: border shadow and shape
 * geometry, empty output when padding leaves no room, image fitting by alignment, repeated frames
 * from an auto-invalidating canvas, one unit per draw command, coordinate transforms, and canvas
 * helper shapes. Each calls OnVisual or drawing methods on a DrawHelper over a list, then reads
 * units by index, so the order in which units are emitted is part of what is asserted.
 */
namespace Widgets.Ext.Tests;

public class DrawingTests
{
    private static readonly RgbaColor Red = 0xff0000ffu;

    [Fact]
    public void BorderDrawsShadowLayersThenTheShapeWithItsRadiusClamped()
    {
        var border = new BorderWidget { Padding = 2, Radius = 100, Shadow = 2, StrokeThickness = 2, FillColor = Red };

        var units = border.OnVisual(40, 20).Cast<ShapeUnit>().ToList();

        // Shadow 2 gives two shadow layers, then the shape itself comes last.
        Assert.Equal(3, units.Count);
        Assert.Equal((byte)12, units[1].FillColor.A);
        // Inset by padding 2 and half the stroke: (3,3)-(37,17); radius clamps to half of 14.
        var shape = units[2];
        // The shape starts at the top edge (y 3), one radius of 7 left of the right edge 37.
        Assert.Equal((30.0, 3.0), shape.Start);
        Assert.Equal(Red, shape.FillColor);
        var arc = Assert.IsType<Arc>(shape.Segments[0]);
        // The first arc is centred on the right edge at the vertical middle, (3 + 17) / 2 = 10.
        Assert.Equal((37.0, 10.0, 7.0), (arc.X, arc.Y, arc.Radius));
        // The second shadow layer grows by half a pixel on each side and moves down by one.
        Assert.Equal((37.5 - 7, 4.0), units[1].Start);
    }

    [Fact]
    public void BorderDrawsNothingWhenPaddingLeavesNoArea()
    {
        var border = new BorderWidget { Padding = new Thickness(6, 0, 6, 0), FillColor = Red };

        // Horizontal padding of 12 exceeds width 10, leaving no area; at width 13 one pixel
        // remains, so the fill is drawn.
        Assert.Empty(border.OnVisual(10, 10));
        Assert.Single(border.OnVisual(13, 10));
    }

    /// <summary>
    /// A 200x100 image in a 100x100 box: Inner scales by 0.5 to 100x50 (centred at y 25, bottom at
    /// y 50); Outer keeps scale 1 at 200x100, centred at x -50, and Bottom matches Center because
    /// the height already fills the box.
    /// </summary>
    [Theory]
    [InlineData(ImageAlignment.Stretch, 0, 0, 100, 100)]
    [InlineData(ImageAlignment.InnerCenter, 0, 25, 100, 50)]
    [InlineData(ImageAlignment.InnerBottom, 0, 50, 100, 50)]
    [InlineData(ImageAlignment.OuterCenter, -50, 0, 200, 100)]
    [InlineData(ImageAlignment.OuterBottom, -50, 0, 200, 100)]
    public void ImageIsFittedByItsAlignment(ImageAlignment alignment, double x, double y, double width, double height)
    {
        var image = new SizedImage(200, 100);
        var widget = new ImageWidget { ImageAlignment = alignment };
        // Without an image, no unit is drawn.
        Assert.Empty(widget.OnVisual(100, 100));

        widget.Image = image;
        var unit = Assert.IsType<ImageUnit>(Assert.Single(widget.OnVisual(100, 100)));

        Assert.Equal((x, y, width, height), (unit.X, unit.Y, unit.Width, unit.Height));
        Assert.Same(image, unit.Image);
    }

    [Fact]
    public async Task CanvasExDrawsThroughDrawFuncAndKeepsRedrawingWhileAutoInvalidate()
    {
        var canvas = new CanvasExWidget { DrawFunc = dh => dh.FillRect(0, 0, dh.Width, dh.Height, Red) };
        var frames = 0;
        var drawn = new List<AVisualUnit>();
        // The renderer draws again on each invalidation; it stops after three frames.
        canvas.VisualInvalidated += () =>
        {
            // Interlocked and the lock keep the counter and the list consistent if the event fires
            // off the test thread, which the wait below allows for.
            if (Interlocked.Increment(ref frames) <= 3)
            {
                lock (drawn) drawn.AddRange(canvas.OnVisual(10, 5));
            }
        };

        canvas.AutoInvalidate = true;
        // A fourth invalidation proves the widget kept invalidating after each drawn frame, while
        // the handler drew only three.
        await Check.Eventually(() => Volatile.Read(ref frames) >= 4);

        lock (drawn)
        {
            // Each frame's FillRect adds exactly one shape unit.
            Assert.Equal(3, drawn.Count);
            Assert.All(drawn, unit => Assert.Equal(Red, ((ShapeUnit)unit).FillColor));
        }
    }

    [Fact]
    public void DrawHelperRecordsEachCommandAsAUnitInOrder()
    {
        var units = new List<AVisualUnit>();
        var dh = new DrawHelper(100, 100, units);
        var image = new SizedImage(1, 1);

        dh.DrawLine(0, 0, 10, 10, 2, Red);
        dh.FillCircle(10, 10, 5f, Red);
        dh.DrawCircle(10, 10, 5f, 1, Red);
        dh.FillSquare(10, 10, 5f, Red);
        dh.FillRect(1, 2, 3, 4, Red);
        dh.FillRoundRect(0, 0, 40, 10, 8, Red);
        dh.DrawRect(1, 2, 3, 4, 1, Red);
        dh.DrawText(5, 6, Red, "hi", 12, new Vector2(0.5, 0.5));
        dh.DrawImage(image, 1, 2, 3, 4, 90);

        // Nine commands give nine units, in call order.
        Assert.Equal(9, units.Count);
        var line = (ShapeUnit)units[0];
        Assert.False(line.IsOutline);
        // A line is a filled shape whose polyline includes the end point (10, 10).
        Assert.Equal((10.0, 10.0), Assert.IsType<Polyline>(line.Segments[0]).Points[0]);
        Assert.IsType<CircleUnit>(units[1]);
        // The outlined circle starts at its top, radius 5 above the centre (10, 10).
        Assert.Equal((10.0, 5.0), ((ShapeUnit)units[2]).Start);
        // The square's start is 5 left of and 5 above the given point (10, 10).
        Assert.Equal((5.0, 5.0), ((ShapeUnit)units[3]).Start);
        // The first edge ends at x 1 + 3 = 4, so the arguments are x, y, width and height.
        Assert.Equal(4.0, ((Line)((ShapeUnit)units[4]).Segments[0]).X);
        // 40x10 with radius 8 uses 5.
        Assert.Equal(5.0, ((Arc)((ShapeUnit)units[5]).Segments[0]).Radius);
        Assert.True(((ShapeUnit)units[6]).IsOutline);
        var text = (TextUnit)units[7];
        Assert.Equal(((5.0, 6.0), "hi", 12f, 0.5f), (text.Position, text.Text, text.TextSize, text.Origin.X));
        var drawnImage = (ImageUnit)units[8];
        Assert.Equal((1.0, 2.0, 3.0, 4.0, 90.0), (drawnImage.X, drawnImage.Y, drawnImage.Width, drawnImage.Height, drawnImage.Angle));
    }

    [Fact]
    public void TransformedHelpersMovePointsAndScaleSizes()
    {
        var units = new List<AVisualUnit>();
        var dh = new DrawHelper(400, 400, units);
        var image = new SizedImage(1, 1);

        // 200x100 into 400x400: scale 2, shifted down by 100.
        var centred = TransformedDrawHelper.InnerCenter(dh, 200, 100);
        // With scale 2 and a shift of 100, (10, 10, 20, 5) becomes (20, 120, 40, 10).
        centred.DrawImage(image, 10, 10, 20, 5);
        // Points shift by (1, 2) and sizes triple, each applied separately.
        var custom = new CustomTransformedDrawHelper(dh, 10, 10, p => (p.X + 1, p.Y + 2), s => (s.X * 3, s.Y * 3));
        custom.DrawRect(1, 1, 2, 2, 1, Red);

        var drawnImage = (ImageUnit)units[0];
        Assert.Equal((20.0, 120.0, 40.0, 10.0), (drawnImage.X, drawnImage.Y, drawnImage.Width, drawnImage.Height));
        var rect = (ShapeUnit)units[1];
        // The start (1, 1) shifts to (2, 3).
        Assert.Equal((2.0, 3.0), rect.Start);
        // The first edge runs width 2 times 3 = 6 from x 2 to x 8, keeping y 3.
        Assert.Equal((8.0, 3.0), (((Line)rect.Segments[0]).X, ((Line)rect.Segments[0]).Y));
    }

    [Fact]
    public void CanvasHelperDrawsAnOutlineLinesAndCirclesForACanvasWidget()
    {
        var canvas = new CanvasWidget
        {
            VisualFunc = CanvasHelper.Create(c =>
            {
                // A stroke of 4 is inset by half its thickness, so on 100x50 the corners are
                // (2,2), (98,2), (98,48) and (2,48).
                c.Rectangle(4, Red);
                c.Line(1, Red, (0, 0), (5, 5), (10, 0));
                // Center of 100x50 is (50, 25), so a radius-10 circle starts at its top, (50, 15),
                // and is built from four segments.
                c.Circle(c.Center, 10, Red);
            })
        };

        var units = canvas.OnVisual(100, 50).Cast<ShapeUnit>().ToList();

        Assert.True(units[0].IsOutline);
        Assert.Equal((2.0, 2.0), units[0].Start);
        Assert.Equal(new[] { (98.0, 2.0), (98.0, 48.0), (2.0, 48.0) }, ((Polyline)units[0].Segments[0]).Points);
        Assert.False(units[1].IsOutline);
        // Three points give a start plus two polyline points.
        Assert.Equal(2, ((Polyline)units[1].Segments[0]).Points.Count);
        var circle = Assert.IsType<CircleUnit>(units[2]);
        Assert.Equal((50.0, 15.0), circle.Start);
        Assert.Equal(Red, circle.FillColor);
        Assert.Equal(4, circle.Segments.Count);
    }
}
