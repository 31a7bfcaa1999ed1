namespace Widgets.Core;

/// <summary>
/// One line of text, placed by its two alignments. Any change redraws it.
/// </summary>
public class TextWidget : CanvasWidget
{
    public readonly StyledBindableValue<string> TextValue = new("");
    public readonly StyledBindableValue<RgbaColor> TextColorValue = new();
    public readonly StyledBindableValue<float> TextSizeValue = new();
    public readonly StyledBindableValue<IFont?> FontValue = new();

    private TextAlignment _horizontalTextAlignment;
    private TextAlignment _verticalTextAlignment;

    public TextWidget()
    {
        TextValue.Changed += InvalidateVisual;
        TextColorValue.Changed += InvalidateVisual;
        TextSizeValue.Changed += InvalidateVisual;
        FontValue.Changed += InvalidateVisual;
    }

    public string Text
    {
        get => TextValue.Value;
        set => TextValue.Value = value;
    }

    public RgbaColor TextColor
    {
        get => TextColorValue.Value;
        set => TextColorValue.Value = value;
    }

    public float TextSize
    {
        get => TextSizeValue.Value;
        set => TextSizeValue.Value = value;
    }

    /// <summary>
    /// FontSize is a second name for TextSize.
    /// </summary>
    public float FontSize
    {
        get => TextSize;
        set => TextSize = value;
    }

    public IFont? Font
    {
        get => FontValue.Value;
        set => FontValue.Value = value;
    }

    public TextAlignment HorizontalTextAlignment
    {
        get => _horizontalTextAlignment;
        set
        {
            _horizontalTextAlignment = value;
            InvalidateVisual();
        }
    }

    public TextAlignment VerticalTextAlignment
    {
        get => _verticalTextAlignment;
        set
        {
            _verticalTextAlignment = value;
            InvalidateVisual();
        }
    }

    /// <summary>
    /// Start puts the text's near edge at 0, Center its middle in the middle, End its far edge at
    /// the far edge.
    /// </summary>
    public override IEnumerable<AVisualUnit> OnVisual(double width, double height)
    {
        var (x, originX) = Place(HorizontalTextAlignment, width);
        var (y, originY) = Place(VerticalTextAlignment, height);
        yield return new TextUnit
        {
            Position = (x, y),
            Color = TextColor,
            Text = Text,
            TextSize = TextSize,
            Origin = new Vector2(originX, originY),
        };
    }

    private static (double position, double origin) Place(TextAlignment alignment, double length) =>
        alignment switch
        {
            TextAlignment.Center => (length / 2, 0.5),
            TextAlignment.End => (length, 1),
            _ => (0, 0),
        };
}

public class TextInputWidget : TextWidget
{
    public (int start, int end) Selection { get; set; }

    public bool Focused { get; set; }
}

/// <summary>
/// The platform's text box subscribes to ClearFocus.
/// </summary>
public class TextMultilineInputWidget : TextWidget
{
    public readonly BindableCallback ClearFocus = new();
}
