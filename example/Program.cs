// Builds a small screen from the library's widgets, delivers a click to its button, and prints
// what a renderer would be given. The printout stands in for the platform's renderer.
using Widgets.Core;
using Widgets.Ext;
using Widgets.Ext.Example;

var font = new FixedWidthFont();

var button = new ButtonWidget
{
    Text = "Click me",
    Font = font,
    TextSize = 14,
    TextColor = 0x202020ffu,
    BorderFillColor = 0xe0e0e0ffu,
    BorderStrokeColor = 0x808080ffu,
    BorderStrokeThickness = 2,
    Icon = new SizedImage(32, 16),
    IconSize = (16, 8),
    Height = 40,
    ClickAction = () => Console.WriteLine("The button was clicked."),
};

var fixedBorder = new BorderWidget { FillColor = 0xff0000ffu };
fixedBorder.Constraints.SetFloatValue("width", 60);
var proportionalBorder = new BorderWidget { FillColor = 0x0000ffffu, Radius = 6 };
proportionalBorder.Constraints.SetFloatValue("width_proportional", 1);
var grid = new HorizontalGridWidget { Spacing = 10, Height = 50, Widgets = (fixedBorder, proportionalBorder) };

var root = new VerticalStackWidget { Padding = 10, Spacing = 8, Widgets = (button, grid) };
// The application gives the root its width; the stack works out its own height.
root.Width = 300;

// The platform delivers input to a widget's gestures in that widget's own coordinates.
foreach (var e in new AGestureEvent[] { new MouseDownEvent(20, 20), new MouseUpEvent(20, 20) })
{
    foreach (var gesture in button.Gestures)
    {
        gesture.OnEvent(e);
    }
}

Console.WriteLine();
Console.WriteLine("Layout (position relative to the parent):");
PrintTree(root, "");
Console.WriteLine();
Console.WriteLine("Visual units (what a renderer would draw):");
PrintUnits(root, "");

void PrintTree(AWidget widget, string indent)
{
    var hidden = widget.Visible ? "" : " (hidden)";
    Console.WriteLine($"{indent}{widget.GetType().Name} at ({widget.X}, {widget.Y}) size {widget.Width} x {widget.Height}{hidden}");
    if (widget is ContainerWidget container)
    {
        foreach (var child in container.Widgets)
        {
            PrintTree(child, indent + "  ");
        }
    }
}

void PrintUnits(AWidget widget, string indent)
{
    if (!widget.Visible)
    {
        return;
    }
    if (widget is CanvasWidget canvas)
    {
        Console.WriteLine($"{indent}{widget.GetType().Name}:");
        foreach (var unit in canvas.OnVisual(widget.Width, widget.Height))
        {
            Console.WriteLine($"{indent}  {Describe(unit)}");
        }
    }
    if (widget is ContainerWidget container)
    {
        Console.WriteLine($"{indent}{widget.GetType().Name}:");
        foreach (var child in container.Widgets)
        {
            PrintUnits(child, indent + "  ");
        }
    }
}

string Describe(AVisualUnit unit)
{
    switch (unit)
    {
        case ShapeUnit shape:
            return $"shape from {shape.Start} fill {Hex(shape.FillColor)} stroke {shape.StrokeThickness} {Hex(shape.StrokeColor)}, {shape.Segments.Count} segment(s)";
        case TextUnit text:
            // The renderer measures the text to put its origin at the position.
            var (w, h) = font.MeasureText(text.Text, text.TextSize);
            var left = text.Position.x - text.Origin.X * w;
            var top = text.Position.y - text.Origin.Y * h;
            return $"text \"{text.Text}\" size {text.TextSize} colour {Hex(text.Color)} at {text.Position}, drawn from ({left:0.##}, {top:0.##}) as {w:0.##} x {h:0.##}";
        case ImageUnit image:
            return $"image {image.Image?.PixelWidth} x {image.Image?.PixelHeight} pixels drawn at ({image.X}, {image.Y}) as {image.Width} x {image.Height}";
        default:
            return unit.GetType().Name;
    }
}

static string Hex(RgbaColor c) => $"#{c.R:x2}{c.G:x2}{c.B:x2}{c.A:x2}";
