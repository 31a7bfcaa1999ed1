/*
 * Lets callers draw on a canvas through a DrawHelper callback, with optional continuous redrawing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Widgets.Core;

namespace Widgets.Ext;

public class CanvasExWidget : CanvasWidget
{
  public readonly BindableValue<bool> AutoInvalidateValue = new(false);

  public bool AutoInvalidate
  {
    get => AutoInvalidateValue.Value;
    set => AutoInvalidateValue.Value = value;
  }

  public Action<DrawHelper>? DrawFunc { get; set; }

  public CanvasExWidget()
  {
    AutoInvalidateValue.Subscribe(InvalidateVisual);
  }

  public override IEnumerable<AVisualUnit> OnVisual(double width, double height)
  {
    var dh = new DrawHelper(width, height, new List<AVisualUnit>());
    OnVisual(dh);
    return dh.Units;
  }

  /// <summary>
  /// Only code that runs before the first await adds to the returned units, because the caller
  /// reads them as soon as this method returns. With AutoInvalidate on, each paint schedules
  /// another paint about 1 ms later.
  /// </summary>
  public virtual async void OnVisual(DrawHelper dh)
  {
    DrawFunc?.Invoke(dh);
    if (AutoInvalidate)
    {
      await Task.Delay(1);
      InvalidateVisual();
    }
  }
}
