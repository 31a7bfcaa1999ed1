/*
 * Provides drawing methods that take coordinates in a subclass-defined space and forward them to a
 * wrapped DrawHelper after mapping. Subclasses supply TransformPoint for positions and
 * TransformSize for extents. Width and Height describe the logical space given at construction,
 * not the wrapped helper's area.
 */
using Widgets.Core;

namespace Widgets.Ext
{
  /// <summary>
  /// Wrap <see cref="DrawHelper"/> to apply coordinates transformation
  /// </summary>
  public abstract class TransformedDrawHelperBase 
  {
    private readonly DrawHelper _dh;
    public readonly float Width;
    public readonly float Height;

    protected abstract Vector2 TransformPoint(Vector2 vector);
    protected abstract Vector2 TransformSize(Vector2 vector);

    public TransformedDrawHelperBase(DrawHelper dh, float width, float height)
    {
      _dh = dh;
      Width = width;
      Height = height;
    }
    

    public void DrawImage(IImage img, float x, float y, float w, float h, float angle = 0)
    {
      var (newX, newY) = TransformPoint(new Vector2(x, y));
      var (newW, newH) = TransformSize(new Vector2(w, h));
      _dh.DrawImage(img, newX, newY, newW, newH, angle);
    }

    /// <summary>
    /// The corner is mapped as a point and the extent as a size. The drawn far corner is therefore
    /// the mapped corner plus the mapped size.
    /// </summary>
    public void DrawRect(double x, double y, double w, double h, float stroke, RgbaColor color)
    {
      var (newX, newY) = TransformPoint(new Vector2(x, y));
      var (newW, newH) = TransformSize(new Vector2(w, h));
      _dh.DrawRect(newX, newY, newW, newH, stroke, color);
    }

    /// <summary>
    /// Both endpoints are mapped as points, while thickness passes through unmapped. Stroke, text
    /// size, origin and angle in the other methods also pass through unmapped.
    /// </summary>
    public void DrawLine(double x1, double y1, double x2, double y2, float thickness, RgbaColor color)
    {
      var (newX1, newY1) = TransformPoint(new Vector2(x1, y1));
      var (newX2, newY2) = TransformPoint(new Vector2(x2, y2));
      _dh.DrawLine(newX1, newY1, newX2, newY2, thickness, color);
    }

    public void DrawText(float x, float y, RgbaColor color, string text, int textSize)
    {
      var (newX, newY) = TransformPoint(new Vector2(x, y));
      _dh.DrawText(newX, newY, color, text, textSize);
    }
    
    public void DrawText(float x, float y, RgbaColor color, string text, int textSize, Vector2 origin)
    {
      var (newX, newY) = TransformPoint(new Vector2(x, y));
      _dh.DrawText(newX, newY, color, text, textSize, origin);
    }

  }
}
