/*
 * Maps a logical drawing space onto a DrawHelper by uniform scaling plus a shift. InnerCenter fits
 * that space, centered, into the helper's area.
 */
using System;
using System.Linq;
using Widgets.Core;

namespace Widgets.Ext
{
  /// <summary>
  /// Wrap <see cref="DrawHelper"/> to apply coordinates transformation
  /// </summary>
  public class TransformedDrawHelper : TransformedDrawHelperBase
  {
    private readonly float _shiftX;
    private readonly float _shiftY;
    private readonly float _scale;
    

    public TransformedDrawHelper(DrawHelper dh, float shiftX, float shiftY, float scale, 
      float width, float height) : base(dh, width, height)
    {
      _shiftX = shiftX;
      _shiftY = shiftY;
      _scale = scale;
    }
    
    /// <summary>
    /// Uses the smaller of the two scales so the whole space fits and its aspect ratio is kept. For
    /// example, a 200x100 helper and a 50x50 space give scale 2, shiftX 50 and shiftY 0.
    /// </summary>
    public static TransformedDrawHelper InnerCenter(DrawHelper dh, float width, float height)
    {
      float scaleX = dh.Width / width;
      float scaleY = dh.Height / height;
      var scale = Math.Min(scaleX, scaleY);
      float shiftX = (dh.Width - width * scale) /2f;
      float shiftY = (dh.Height - height * scale) / 2f;
      return new TransformedDrawHelper(dh, shiftX, shiftY, scale, width, height);
    }

    protected override Vector2 TransformPoint(Vector2 vector)
    {
      return (vector.X * _scale + _shiftX, vector.Y * _scale + _shiftY);
    }

    /// <summary>
    /// Sizes are only scaled, because the shift applies to positions alone.
    /// </summary>
    protected override Vector2 TransformSize(Vector2 vector)
    {
      return (vector.X * _scale, vector.Y * _scale);
    }
  }
}
