/*
 * A clickable image button built from three children laid out by OverflowWidget: a border, an
 * overlay border shown while pressed, and an image. The constructor subscribes each bindable value
 * and pushes it into the matching child, so later changes to the image, alignment, colors, radius
 * or stroke reach the children. A DefaultButtonGesture shows the overlay on press when
 * AnimateInteractions is true, hides it on release, and fires Command on click.
 */
using Widgets.Core;

namespace Widgets.Ext
{
    public class ImageButtonWidget : OverflowWidget
    {
        /// <summary>
        /// Fired by the button gesture's Click.
        /// </summary>
        public readonly BindableCallback Command = new BindableCallback();
        /// <summary>
        /// Null by default; ImageWidget draws nothing while its image is null.
        /// </summary>
        public readonly BindableValue<IImage> ImageValue = new BindableValue<IImage>(null);
        /// <summary>
        /// InnerCenter by default, which ImageWidget fits whole and centers.
        /// </summary>
        public readonly BindableValue<ImageAlignment> ImageAlignmentValue = new BindableValue<ImageAlignment>(ImageAlignment.InnerCenter);
        public readonly StyledBindableValue<double> BorderStrokeThicknessValue = new StyledBindableValue<double>(0);
        public readonly StyledBindableValue<RgbaColor> BorderStrokeColorValue = new StyledBindableValue<RgbaColor>();
        public readonly StyledBindableValue<RgbaColor> BorderFillColorValue = new StyledBindableValue<RgbaColor>();
        public readonly StyledBindableValue<double> BorderRadiusValue = new StyledBindableValue<double>(0);
        public readonly StyledBindableValue<bool> AnimateInteractionsValue = new StyledBindableValue<bool>(false);
        public readonly StyledBindableValue<RgbaColor> AnimationBorderFillColorValue = new StyledBindableValue<RgbaColor>();
        private readonly ImageWidget _imageWidget;
        private readonly BorderWidget _border;
        private readonly BorderWidget _animationBorder;

        protected override bool PropogateTheme => false;

        public IImage Image
        {
            get => ImageValue.Value;
            set => ImageValue.Value = value;
        }

        public ImageAlignment ImageAlignment
        {
            get => ImageAlignmentValue.Value;
            set => ImageAlignmentValue.Value = value;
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

        public RgbaColor AnimationBorderFillColor
        {
            get => AnimationBorderFillColorValue.Value;
            set => AnimationBorderFillColorValue.Value = value;
        }

        public ImageButtonWidget()
        {
            _border = new BorderWidget();
            // The overlay starts hidden; only the gesture's press handler shows it.
            _animationBorder = new BorderWidget { Visible = false };
            _imageWidget = new ImageWidget();

            WidgetUtils.Subscribe(ImageValue, v => _imageWidget.Image = v);
            WidgetUtils.Subscribe(ImageAlignmentValue, v => _imageWidget.ImageAlignment = v);
            // Only the overlay's fill color comes from AnimationBorderFillColor; its stroke is not
            // set here.
            WidgetUtils.Subscribe(AnimationBorderFillColorValue, v => _animationBorder.FillColor = v);
            // Radius goes to both borders so that the overlay keeps the base border's corner
            // shape.
            WidgetUtils.Subscribe(BorderRadiusValue, v => _border.Radius = _animationBorder.Radius = v);
            WidgetUtils.Subscribe(BorderFillColorValue, v => _border.FillColor = v);
            WidgetUtils.Subscribe(BorderStrokeColorValue, v => _border.StrokeColor = v);
            WidgetUtils.Subscribe(BorderStrokeThicknessValue, v => _border.StrokeThickness = v);

            // ReSharper disable once VirtualMemberCallInConstructor
            Widgets = (_border, _animationBorder, _imageWidget);
            // AnimateDown reads AnimateInteractions at press time, so a change takes effect on the
            // next press, while AnimateUp hides the overlay either way.
            Gestures.Add(new DefaultButtonGesture(this)
            {
                AnimateDown = () => _animationBorder.Visible = AnimateInteractions,
                AnimateUp = () => _animationBorder.Visible = false,
                Click = Command.Fire,
            });
        }
    }
}
