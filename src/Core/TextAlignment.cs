namespace Widgets.Core;

/// <summary>
/// For text, Center places the text at origin 0.5 of its box and End at origin 1.
/// </summary>
public enum TextAlignment
{
    Start,
    Center,
    End,
}
