/*
 * Draws one image scaled into the widget's area according to ImageAlignment. Setting Image or
 * ImageAlignment requests a redraw. OnVisual then yields a single ImageUnit with the computed
 * rectangle, or nothing when no image is set. Inner modes fit the whole image using the smaller
 * scale, outer modes cover the area using the larger scale and may extend past it, and Stretch
 * fills the area exactly.
 */
using System.Collections.Generic;
using Widgets.Core;

namespace Widgets.Ext
{
    public class ImageWidget : CanvasWidget
    {
        private IImage _image;
        private ImageAlignment _imageAlignment;

        public IImage Image
        {
            get => _image;
            set
            {
                _image = value;
                InvalidateVisual();
            }
        }

        public ImageAlignment ImageAlignment
        {
            get => _imageAlignment;
            set
            {
                _imageAlignment = value;
                InvalidateVisual();
            }
        }

        public override IEnumerable<AVisualUnit> OnVisual(double width, double height)
        {
            if (Image == null) yield break;

            double x, y, imageWidth, imageHeight;
            switch (ImageAlignment)
            {
                case ImageAlignment.InnerCenter:
                    double scaleX = width / Image.PixelWidth;
                    double scaleY = height / Image.PixelHeight;
                    // The smaller scale fits the whole image. Example: area 200 by 100, image 400
                    // by 400: scales 0.5 and 0.25, giving 100 by 100 at x 50, y 0.
                    double scale = System.Math.Min(scaleX, scaleY);
                    imageWidth = Image.PixelWidth * scale;
                    imageHeight = Image.PixelHeight * scale;
                    x = width / 2 - imageWidth / 2;
                    y = height / 2 - imageHeight / 2;
                    break;

                case ImageAlignment.InnerBottom:
                    scaleX = width / Image.PixelWidth;
                    scaleY = height / Image.PixelHeight;
                    scale = System.Math.Min(scaleX, scaleY);
                    imageWidth = Image.PixelWidth * scale;
                    imageHeight = Image.PixelHeight * scale;
                    x = width / 2 - imageWidth / 2;
                    // Centered horizontally, aligned to the bottom edge.
                    y = height - imageHeight;
                    break;

                case ImageAlignment.OuterCenter:
                    scaleX = width / Image.PixelWidth;
                    scaleY = height / Image.PixelHeight;
                    // The larger scale covers the area. In the same example, scale 0.5 gives 200
                    // by 200 at x 0, y -50, spilling past the top and bottom.
                    scale = System.Math.Max(scaleX, scaleY);
                    imageWidth = Image.PixelWidth * scale;
                    imageHeight = Image.PixelHeight * scale;
                    x = width / 2 - imageWidth / 2;
                    y = height / 2 - imageHeight / 2;
                    break;

                case ImageAlignment.OuterBottom:
                    scaleX = width / Image.PixelWidth;
                    scaleY = height / Image.PixelHeight;
                    scale = System.Math.Max(scaleX, scaleY);
                    imageWidth = Image.PixelWidth * scale;
                    imageHeight = Image.PixelHeight * scale;
                    x = width / 2 - imageWidth / 2;
                    // The bottom edges meet, so in the example y is -100 and all the overflow lies
                    // above the area.
                    y = height - imageHeight;
                    break;

                case ImageAlignment.Stretch:
                // Stretch and any other value fill the area exactly, without keeping the image's
                // aspect ratio.
                default:
                    x = 0;
                    y = 0;
                    imageWidth = width;
                    imageHeight = height;
                    break;
            }

            yield return new ImageUnit
            {
                X = x,
                Y = y,
                Width = imageWidth,
                Height = imageHeight,
                Image = Image,
            };
        }
    }
}
