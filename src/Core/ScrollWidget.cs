namespace Widgets.Core;

/// <summary>
/// Shows its Content scrolled up by ScrollY: the content sits at (0, -ScrollY) and is as wide as
/// the scroll widget.
/// </summary>
public class ScrollWidget : AWidget
{
    public readonly BindableValue<float> ScrollYValue = new(0f);

    private AWidget? _content;

    public AWidget? Content
    {
        get => _content;
        set
        {
            _content = value;
            PlaceContent();
        }
    }

    public ScrollWidget()
    {
        SizeValue.Changed += PlaceContent;
        ScrollYValue.Changed += PlaceContent;
    }

    private void PlaceContent()
    {
        if (_content is null)
        {
            return;
        }
        _content.Position = (0, -ScrollYValue.Value);
        _content.Width = Width;
    }
}
