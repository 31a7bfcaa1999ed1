/*
 * Lets callers supply their own point and size mappings as delegates. The base class applies them
 * to coordinates before drawing onto the wrapped DrawHelper.
 */
using System;
using Widgets.Core;

namespace Widgets.Ext
{
  /// <summary>
  /// Wrap <see cref="DrawHelper"/> to apply coordinates transformation
  /// </summary>
  public class CustomTransformedDrawHelper : TransformedDrawHelperBase
  {
    private readonly Func<Vector2, Vector2> _transformPoint;
    private readonly Func<Vector2, Vector2> _transformSize;

    public CustomTransformedDrawHelper(DrawHelper dh, float width, float height,
      Func<Vector2, Vector2> transformPoint, Func<Vector2, Vector2> transformSize) : base(dh, width, height)
    {
      _transformPoint = transformPoint;
      _transformSize = transformSize;
    }
    /// <summary>
    /// Sizes go only through the size delegate, so any offset belongs in the point delegate alone.
    /// </summary>
    protected override Vector2 TransformPoint(Vector2 vector)
    {
      return _transformPoint(vector);
    }

    protected override Vector2 TransformSize(Vector2 vector)
    {
      return _transformSize(vector);
    }
  }
}
