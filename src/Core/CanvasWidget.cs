namespace Widgets.Core;

/// <summary>
/// A widget that describes its look as visual units for the renderer.
/// </summary>
public class CanvasWidget : AWidget
{
    /// <summary>
    /// The renderer's cue to call OnVisual again.
    /// </summary>
    public event Action? VisualInvalidated;

    public Func<double, double, IEnumerable<AVisualUnit>>? VisualFunc { get; set; }

    public virtual IEnumerable<AVisualUnit> OnVisual(double width, double height) =>
        VisualFunc?.Invoke(width, height) ?? Enumerable.Empty<AVisualUnit>();

    public void InvalidateVisual()
    {
        VisualInvalidated?.Invoke();
    }
}
