/*
 * Builds a clickable button by layering a background border, a press-highlight border, a centered
 * text label and a centered image inside one overflow container. Text and font settings are read
 * and written straight on the label, while the border bindables push their values into the border
 * children through subscriptions. Pressing shows the highlight border and releasing hides it. A
 * click runs ClickAction and then fires Command. The child list is rebuilt when the text changes
 * or an icon is set, so empty parts are left out.
 */
using Widgets.Core;

namespace Widgets.Ext;

public class ButtonWidget : OverflowWidget
{
  private readonly TextWidget _textWidget;
  private readonly ImageWidget _imageWidget;
  private readonly BorderWidget _border;
  private readonly BorderWidget _animationBorder;

  public readonly BindableCallback Command = new();

  public readonly StyledBindableValue<double> BorderStrokeThicknessValue = new(default);
  public readonly StyledBindableValue<RgbaColor> BorderStrokeColorValue = new(default);
  public readonly StyledBindableValue<RgbaColor> BorderFillColorValue = new(default);

  public readonly StyledBindableValue<double> BorderRadiusValue = new(default);

  public readonly StyledBindableValue<bool> AnimateInteractionsValue = new(true);

  protected override bool PropogateTheme => false;

  public ButtonWidget()
  {
    // The gesture callbacks read _animationBorder only when they run, so assigning that field
    // below works as long as no gesture fires during construction.
    Gestures.Add(new DefaultButtonGesture(this)
    {
      AnimateDown = () => _animationBorder.Visible = AnimateInteractions,
      AnimateUp = () => _animationBorder.Visible = false,
      Click = () =>
      {
        // ClickAction runs before Command fires, so a Command handler sees any state that
        // ClickAction changed.
        ClickAction?.Invoke();
        Command.Fire();
      }
    });
    _border = new BorderWidget();
    _animationBorder = new BorderWidget() { Visible = false };

    _textWidget = new TextWidget()
    {
      HorizontalTextAlignment = TextAlignment.Center,
      VerticalTextAlignment = TextAlignment.Center
    };
    // The highlight fill follows the text color with its alpha set to 32, so the press overlay
    // keeps the label's hue.
    _textWidget.TextColorValue.Add(v => _animationBorder.FillColor = v.WithAlpha(32));

    _imageWidget = new ImageWidget { ImageAlignment = ImageAlignment.InnerCenter };

    // Radius goes to both borders so the highlight's shape matches the background. Fill and stroke
    // settings reach only the background border.
    BorderRadiusValue.Subscribe(v => _border.Radius = _animationBorder.Radius = v);
    BorderFillColorValue.Subscribe(v => _border.FillColor = v);

    BorderStrokeColorValue.Subscribe(v => _border.StrokeColor = v);
    BorderStrokeThicknessValue.Subscribe(v => _border.StrokeThickness = v);
    TextValue.Subscribe(UpdateWidgets);
  }

  /// <summary>
  /// The border and the highlight always come first in the list, with text and image after them.
  /// The label is left out when its text is null or empty, and the image is left out when no icon
  /// is set.
  /// </summary>
  private void UpdateWidgets()
  {
    if (string.IsNullOrEmpty(_textWidget.Text))
    {
      if (_imageWidget.Image == null)
        Widgets = (_border, _animationBorder);
      else Widgets = (_border, _animationBorder, _imageWidget);
    }
    else
    {
      if (_imageWidget.Image == null)
        Widgets = (_border, _animationBorder, _textWidget);
      else Widgets = (_border, _animationBorder, _textWidget, _imageWidget);
    }
  }

  public StyledBindableValue<string> TextValue => _textWidget.TextValue;

  public string Text
  {
    get => _textWidget.Text;
    set => _textWidget.Text = value;
  }

  public StyledBindableValue<RgbaColor> TextColorValue => _textWidget.TextColorValue;

  public RgbaColor TextColor
  {
    get => _textWidget.TextColor;
    set => _textWidget.TextColor = value;
  }

  public StyledBindableValue<float> TextSizeValue => _textWidget.TextSizeValue;

  public float TextSize
  {
    get => _textWidget.TextSize;
    set => _textWidget.TextSize = value;
  }

  /// <summary>
  /// FontSize is a second name for TextSize: both read and write the label's text size.
  /// </summary>
  public float FontSize
  {
    get => _textWidget.TextSize;
    set => _textWidget.TextSize = value;
  }

  public StyledBindableValue<IFont> FontValue => _textWidget.FontValue;

  public IFont Font
  {
    get => _textWidget.Font;
    set => _textWidget.Font = value;
  }

  public TextAlignment HorizontalTextAlignment
  {
    get => _textWidget.HorizontalTextAlignment;
    set => _textWidget.HorizontalTextAlignment = value;
  }

  public TextAlignment VerticalTextAlignment
  {
    get => _textWidget.VerticalTextAlignment;
    set => _textWidget.VerticalTextAlignment = value;
  }

  public IImage? Icon
  {
    get => _imageWidget.Image;
    set
    {
      _imageWidget.Image = value;
      UpdateWidgets();
    }
  }

  /// <summary>
  /// The getter reports the image widget's laid-out size, while the setter only changes its size
  /// constraint and then calls Layout. The value read back therefore comes from layout, not
  /// straight from the setter.
  /// </summary>
  public Vector2 IconSize
  {
    get => _imageWidget.Size;
    set
    {
      _imageWidget.Constraints.Size = (value.X, value.Y);
      Layout();
    }
  }

  public double BorderStrokeThickness
  {
    get => BorderStrokeThicknessValue.Value;
    set => BorderStrokeThicknessValue.Value = value;
  }

  public RgbaColor BorderStrokeColor
  {
    get => BorderStrokeColorValue.Value;
    set => BorderStrokeColorValue.Value = value;
  }

  public RgbaColor BorderFillColor
  {
    get => BorderFillColorValue.Value;
    set => BorderFillColorValue.Value = value;
  }

  public double BorderRadius
  {
    get => BorderRadiusValue.Value;
    set => BorderRadiusValue.Value = value;
  }

  public bool AnimateInteractions
  {
    get => AnimateInteractionsValue.Value;
    set => AnimateInteractionsValue.Value = value;
  }

  public System.Action? ClickAction;
}
