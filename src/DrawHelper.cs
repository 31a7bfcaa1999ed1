/*
 * Records drawing calls as visual units in a list that the caller supplies and reads back through
 * Units. Each draw method appends one unit, so the list keeps the order of the calls. The float
 * and double overloads build the same kinds of units. The transformed helpers wrap an instance and
 * call these methods with mapped coordinates.
 */
using System.Collections.Generic;
using Widgets.Core;

namespace Widgets.Ext;

public class DrawHelper 
{
  public readonly float Width;
  public readonly float Height;
  /// <summary>
  /// The list is shared with whoever built the helper. CanvasExWidget passes a fresh list for each
  /// paint and returns Units afterwards.
  /// </summary>
  private readonly List<AVisualUnit> _units;

  public IEnumerable<AVisualUnit> Units => _units;

  public DrawHelper(double width, double height, List<AVisualUnit> units) 
  {
    Width = (float) width; Height = (float) height;
    _units = units;
  }

  public void DrawLine(float x1, float y1, float x2, float y2, float thickness, RgbaColor color)
  {
    _units.Add(new ShapeUnit((x1, y1), thickness, color, new Polyline((x2, y2))));
  }

  public void DrawLine(double x1, double y1, double x2, double y2, double thickness, RgbaColor color)
  {
    _units.Add(new ShapeUnit((x1, y1), thickness, color, new Polyline((x2, y2))));
  }

  public void FillCircle(float cx, float cy, float radius, RgbaColor color)
  {
    _units.Add(new CircleUnit(cx, cy, radius, color));
  }
  public void FillCircle(double cx, double cy, float radius, RgbaColor color)
  {
    _units.Add(new CircleUnit(cx, cy, radius, color));
  }

  /// <summary>
  /// Starts at the top point and chains four arcs through the right, bottom and left points back to
  /// the top. For example, radius 10 at (50,50) starts at (50,40) and passes (60,50), (50,60) and
  /// (40,50).
  /// </summary>
  public void DrawCircle(double cx, double cy, float radius, float stroke, RgbaColor color)
  {
     _units.Add(new ShapeUnit((cx, cy - radius), stroke, color,
       new Arc(cx + radius, cy, radius),
       new Arc(cx, cy + radius, radius),
       new Arc(cx - radius, cy, radius),
       new Arc(cx, cy - radius, radius)));
  }

  /// <summary>
  /// Radius is half the side length. Center (10,10) with radius 5 starts at corner (5,5) and lists
  /// (15,5), (15,15) and (5,15).
  /// </summary>
  public void FillSquare(double cx, double cy, float radius, RgbaColor color)
  {
    _units.Add(new ShapeUnit((cx - radius, cy - radius), color,
      new Line(cx + radius, cy - radius),
      new Line(cx + radius, cy + radius),
      new Line(cx - radius, cy + radius)));
  }

  public void FillRect(double x, double y, double w, double h, RgbaColor color)
  {
    _units.Add(new ShapeUnit((x, y), color,
      new Line(x + w, y),
      new Line(x + w, y + h),
      new Line(x, y + h)));
  }

  public void FillRoundRect(double x, double y, double w, double h, double radius, RgbaColor color)
  {
    _units.Add(BuildRoundRectShape(x, y, x + w, y + h, radius, color, 0, 0u));
  }

  /// <summary>
  /// The radius is clamped to half the smaller side, so w=100, h=40 and radius 30 give r=20. The
  /// path starts where the top edge meets the top-right corner. It then alternates corner arcs and
  /// edge lines around the rectangle and ends at (x1 + r, y1). A radius of zero or less gives a
  /// plain rectangle path.
  /// </summary>
  private static ShapeUnit BuildRoundRectShape(double x1, double y1, double x2, double y2,
    double radius, RgbaColor fillColor, double strokeThickness, RgbaColor strokeColor)
  {
    if (radius > 0)
    {
      double w = x2 - x1;
      double h = y2 - y1;
      double r = radius;
      if (r > w / 2) r = w / 2;
      if (r > h / 2) r = h / 2;
      
      return new ShapeUnit(
        (x2 - r, y1), fillColor, isOutline: true, strokeThickness, strokeColor,
        new Arc(x2, y1 + r, r), 
        new Line(x2, y2 - r),
        new Arc(x2 - r, y2, r),
        new Line(x1 + r, y2),
        new Arc(x1, y2 - r, r),
        new Line(x1, y1 + r),
        new Arc(x1 + r, y1, r));
    }
    return new ShapeUnit((x1, y1), fillColor, isOutline: true, strokeThickness, strokeColor, 
      new Polyline((x2, y1), (x2, y2), (x1, y2)));
  }

  public void DrawRect(double x, double y, double w, double h, float stroke, RgbaColor color)
  {
    _units.Add(new ShapeUnit((x, y), isOutline: true, stroke, color,
      new Line(x + w, y),
      new Line(x + w, y + h),
      new Line(x, y + h)));
  }
  

  public void DrawText(double x, double y, RgbaColor color, string text, int textSize) 
  {
    _units.Add(new TextUnit {
      Position = (x, y), Color = color, Text = text, TextSize = textSize
    });
  }
  
  public void DrawText(double x, double y, RgbaColor color, string text, int textSize, Vector2 origin) 
  {
    _units.Add(new TextUnit {
      Position = (x, y), Color = color, Text = text, TextSize = textSize, Origin = origin
    });
  }

  public void DrawImage(IImage img, float x, float y, float w, float h, float angle = 0)
  {
    _units.Add(new ImageUnit {
      X = x, Y = y, Width = w, Height = h, Image = img, Angle = angle
    });
  }

 
}
