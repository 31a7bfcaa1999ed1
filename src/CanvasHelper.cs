/*
 * Builds a list of visual units, sized to a given width and height, from drawing calls. Create
 * wraps a drawing callback in a function that, on each call, makes a new helper, runs the callback
 * on it and returns its Elements. Each drawing method appends one ShapeUnit or CircleUnit to that
 * list. CircleUnit builds a whole circle out of four arcs.
 */
using Widgets.Core;

namespace Widgets.Ext;

public class CanvasHelper
{
    public readonly float Width;
    public readonly float Height;
    public readonly (float x, float y) Center;

    /// <summary>
    /// Canvasを作るためのヘルパー.Canvasの実装はライブラリ依存.コードを簡単にするためのもの
    /// </summary>
    public static Func<double, double, IEnumerable<AVisualUnit>> Create(Action<CanvasHelper> action) =>
        (w, h) =>
        {
            // A new helper is made for each call, so elements from earlier calls never carry over.
            var canvas = new CanvasHelper(w, h);
            action(canvas);
            return canvas.Elements;
        };

    public readonly List<AVisualUnit> Elements = new List<AVisualUnit>();

    public CanvasHelper(double width, double height)
    {
        Width = (float)width;
        Height = (float)height;
        // Center is half of each dimension; for example, 200 by 100 gives (100, 50).
        Center = (Width / 2, Height / 2);
    }

    public void Clear()
    {
        Elements.Clear();
    }

    /// <summary>
    /// 矩形の枠線を描く。
    /// </summary>
    /// <param name="stroke">枠線の太さ</param>
    /// <param name="strokeColor">枠線の色</param>
    public void Rectangle(float stroke, RgbaColor strokeColor)
    {
        // 枠線幅の半分を左上表現位置にオフセット
        var a = stroke / 2;
        // The outline is inset by half the stroke so the whole stroke stays inside the canvas. A
        // stroke of 4 on a 100 by 50 canvas starts at (2, 2) and visits (98, 2), (98, 48) and (2,
        // 48).
        var ax = Width - a;
        var ay = Height - a;

        Elements.Add(new ShapeUnit((a, a), isOutline: true, stroke, strokeColor,
            new Polyline(
                (ax, a),
                (ax, ay),
                (a, ay)
            ))
        );
    }

    public void Line(int stroke, RgbaColor strokeColor, (float x, float y) p1, (float x, float y) p2)
    {
        Elements.Add(new ShapeUnit((p1.x, p1.y), false, stroke, strokeColor, new Line((p2.x, p2.y))));
    }

    public void Line(int stroke, RgbaColor strokeColor, (float x, float y) p0,
        params (float x, float y)[] pp)
    {
        // The first point is where the shape starts; the remaining points are widened to double
        // for Polyline.
        Elements.Add(new ShapeUnit((p0.x, p0.y), false, stroke, strokeColor,
            new Polyline(pp.Select(it => (x: (double)it.x, y: (double)it.y)).ToArray())
        ));
    }

    public void Circle((float x, float y) center, float radius, RgbaColor fillColor)
    {
        Elements.Add(new CircleUnit((center.x, center.y), radius, fillColor));
    }
}

public class CircleUnit : ShapeUnit
{
    public CircleUnit((double x, double y) c, double r, RgbaColor fillColor) : this(c.x, c.y, r, fillColor)
    {
    }

    /// <summary>
    /// The circle starts at its top point and runs four arcs through the right, bottom and left
    /// points and back to the top. For centre (10, 10) and radius 5, those points are (15, 10),
    /// (10, 15), (5, 10) and (10, 5).
    /// </summary>
    public CircleUnit(double cx, double cy, double r, RgbaColor fillColor) : base((cx, cy - r), fillColor,
        new Arc(cx + r, cy, r),
        new Arc(cx, cy + r, r),
        new Arc(cx - r, cy, r),
        new Arc(cx, cy - r, r)
    )
    {
    }

    public CircleUnit(double cx, double cy, double r, double strokeThickness, RgbaColor strokeColor) : base(
        (cx, cy - r), strokeThickness, strokeColor,
        new Arc(cx + r, cy, r),
        new Arc(cx, cy + r, r),
        new Arc(cx - r, cy, r),
        new Arc(cx, cy - r, r)
    )
    {
    }
}
